/*
 * Acts on _entrada: "ToEscena" restores a time scale of 1 and loads _escena, while "EntrarPausa"
 * and "SalirPausa" turn the level pause on or off. Other values do nothing.
 */
using UnityEngine;

public class BotonSumar : BotonGenerico {
	
	public string _escena = "Menu";
	public string _entrada = "ToEscena";
	
	protected override bool ProcesarPulsacion()
	{
		if (_entrada == "ToEscena")
		{
			Time.timeScale = 1.0f;
			LevelManager.Instance.IrAMenu(_escena);
		}
		else if (_entrada == "EntrarPausa")
		{
			LevelManager.Instance.SetPausa(true);
		}
		else if (_entrada == "SalirPausa")
		{
			LevelManager.Instance.SetPausa(false);
		}
		return true;
	}
}
