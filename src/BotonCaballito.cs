/*
 * Public methods play the breathing state or the "Neutro" state on the assigned Animator.
 */
using UnityEngine;

public class BotonCaballito : MonoBehaviour {

	public Animator _animBuddy;

	public void BuddyRespira()
	{
		_animBuddy.Play("BuddyFrutaRespirando");
	}

	public void BuddyParado()
	{
		_animBuddy.Play("Neutro");
	}
}
