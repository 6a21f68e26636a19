/*
 * Each press sets the level's pause state to this button's Pausar value.
 */
using UnityEngine;

public class BotonPausa : BotonGenerico {
	
	public bool Pausar = true;
	
	
	protected override bool ProcesarPulsacion()
	{
		LevelManager.Instance.SetPausa(Pausar);
		
		return true;
	}
}
