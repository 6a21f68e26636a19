/*
 * Plays the coco sound through the music manager cached at Start, and skips it when there was
 * none.
 */
using UnityEngine;

public class BotonTambor : MonoBehaviour {

	private MusicManager _mm;
	public Animator _anim;

	private void Start()
	{
		_mm = MusicManager.Instance;
	}

	public void SonarCoco()
	{
		if (_mm != null)
			_mm.PlayCoco();
	}
}
