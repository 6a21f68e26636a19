using UnityEngine;

public class BotonAbandonar : BotonGenerico {

	// Escena a la que vamos
	public string _escena = "Menu";


	protected override bool ProcesarPulsacion()
	{
		// Quitamos la pausa, también la que aún no había parado el tiempo
		LevelManager.Instance.CancelInvoke("_pausarFin");
		Time.timeScale = 1;

		
		// Cargamos la escena
		LevelManager.Instance.Abandonar (_escena);
		

		return true;
	}
}
