/*
 * On press, plays a named Animator clip or fires a trigger, as tipoElementoAnimacion selects, and
 * always returns false. In debug builds each press also feeds a timed tap-sequence counter.
 */
using UnityEngine;

public class BotonAnimacion : BotonGenerico {

	public enum TipoElementoAnimacion
	{
		clip,
		trigger,
	};

	private int contador = 0;
	private float tiempoPulsacion;
	private float ultimoTiempoPulsacion = 0;
	private int contador2 = 1;

	public TipoElementoAnimacion tipoElementoAnimacion = TipoElementoAnimacion.clip;	// Si es un trigger o es un clip
	public string nombreElementoAnimacion;											// Nombre del elemento de animación
	private Animator _anim;															// El animator

	void Start()
	{
		_anim = GetComponent<Animator>();
	}

	protected override bool ProcesarPulsacion()
	{
		if (Debug.isDebugBuild)
			sistemaSecreto();


		if (_anim != null)
		{
			if (tipoElementoAnimacion == TipoElementoAnimacion.clip)
				_anim.Play(nombreElementoAnimacion);
			else
				_anim.SetTrigger(nombreElementoAnimacion);
		}
		return false;
	}

	private void sistemaSecreto()
	{
		// tiempoPulsacion is the time since the previous press. A gap over 5 s resets the sequence
		// so that it expects 2 presses.
		tiempoPulsacion = Time.timeSinceLevelLoad - ultimoTiempoPulsacion;
		ultimoTiempoPulsacion = Time.timeSinceLevelLoad;
		if(tiempoPulsacion > 5)
		{
			contador = 0;
			contador2 = 2;
		}

		else if(contador == 0)
		{
			// The first press of a group must come after a pause over 0.4 s, and later presses
			// less than 0.4 s apart; otherwise the target falls back to 1.
			if(tiempoPulsacion > 0.4f)
				contador++;
			else
			{
				contador = 0;
				contador2 = 1;
			}
		}

		else
		{
			if(tiempoPulsacion < 0.4f)
				contador++;
			else
			{
				contador = 0;
				contador2 = 1;
			}
		}

		// Finishing a group of contador2 presses moves the target through 1, 2, 3, 5 and 8. The
		// group of 5 adds 1000 to DatosJuego.Estrellas, and the group of 8 sets Premium and quits.
		if(contador == contador2)
		{
			contador = 0;
			if(contador2 == 1)
				contador2 = 2;
			else if(contador2 == 2)
				contador2 = 3;
			else if(contador2 == 3)
				contador2 = 5;
			else if(contador2 == 5)
			{
				DatosJuego.Estrellas += 1000;
				contador2 = 8;
			}
			else if(contador2 == 8)
			{
				contador = 0;
				contador2 = 1;
				DatosJuego.Premium = true;
				Application.Quit();
			}
		}
	}
}
