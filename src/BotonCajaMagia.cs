/*
 * A press fires the "CajaMagiaSeparar" trigger and returns false. Public methods start or stop
 * both particle systems together and play the joy cue when a music manager exists.
 */
using UnityEngine;

public class BotonCajaMagia : BotonGenerico
{
	public Animator _anim;
	public ParticleSystem _particulas;
	public ParticleSystem _particulas2;

	protected override bool ProcesarPulsacion()
	{
		_anim.SetTrigger("CajaMagiaSeparar");
		return false;
	}

	public void ActivarParticulasMagia()
	{
		_particulas.Play();
		_particulas2.Play();
	}
	public void DesactivarParticulasMagia()
	{
		_particulas.Stop();
		_particulas2.Stop();
	}

	public void PlayAlegria()
	{
		if(MusicManager.Instance != null)
			MusicManager.Instance.PlayAlegria();
	}
}
