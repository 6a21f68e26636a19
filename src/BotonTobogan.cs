/*
 * Public hooks fire the explosion particles, start or stop the slide particles, and play the joy
 * cue when a music manager exists.
 */
using UnityEngine;

public class BotonTobogan : MonoBehaviour {

	public ParticleSystem _particulas;
	public ParticleSystem _particulasTobogan;

	public void ActivarExplosion()
	{
		_particulas.Play();
	}

	public void ActivarParticulasTobogan()
	{
		_particulasTobogan.Play();
	}
	public void DesactivarParticulasTobogan()
	{
		_particulasTobogan.Stop();
	}

	public void PlayAlegria()
	{
		if(MusicManager.Instance != null)
			MusicManager.Instance.PlayAlegria();
	}
}
