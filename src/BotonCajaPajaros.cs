/*
 * A press fires the "HacerMagia" trigger and returns false. Two public methods start or stop both
 * particle systems together.
 */
using UnityEngine;

public class BotonCajaPajaros : BotonGenerico {
	
	public Animator _anim;
	public ParticleSystem _particulas;
	public ParticleSystem _particulas2;

	protected override bool ProcesarPulsacion()
	{
		_anim.SetTrigger("HacerMagia");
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
}
