using UnityEngine;

public class BotonIdioma : BotonGenerico {

	//--- Componentes
	public string Idioma;
	private MenuManager _menuManager;
	
	//--- Métodos de MonoObj
	void Start() {
		// This throws if no object named MenuManager exists in the scene.
		_menuManager = (GameObject.Find ("MenuManager")).GetComponent <MenuManager> ();
	}
	
	//--- Métodos de Botón Genérico
	
	protected override bool ProcesarPulsacion(){
		return _menuManager.CambiarIdioma(Idioma);
	}
}
