/*
 * Button whose press calls LevelManager.Instance.SaltarTutorial and reports it handled.
 */
using UnityEngine;

public class SkipTutorial : BotonGenerico { 

	protected override bool ProcesarPulsacion () {
		LevelManager.Instance.SaltarTutorial ();
		return true;
	}
	
}
