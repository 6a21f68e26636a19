/*
 * Finds three scene objects named Confetti1, Confetti2 and Confetti3 once at Start and plays the
 * particle system on each when ActivarConfetti is called.
 */
using UnityEngine;

public class Animation_Confetti : MonoBehaviour {

	private GameObject _animationConfetti1;
	private GameObject _animationConfetti2;
	private GameObject _animationConfetti3;




	// Use this for initialization
	void Start () {
		_animationConfetti1 = GameObject.Find ("Confetti1");
		_animationConfetti2 = GameObject.Find ("Confetti2");
		_animationConfetti3 = GameObject.Find ("Confetti3");
	}





	public void ActivarConfetti()
	{
		// Each of the three objects must exist and carry a ParticleSystem, and Start must already
		// have run.
		_animationConfetti1.GetComponent<ParticleSystem> ().Play ();
		_animationConfetti2.GetComponent<ParticleSystem> ().Play ();
		_animationConfetti3.GetComponent<ParticleSystem> ().Play ();
	}

}
