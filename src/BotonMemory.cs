using UnityEngine;

public class BotonMemory : BotonGenerico
{
	/// <summary>
	/// The scene name must match the name LevelManager expects.
	/// </summary>
	public string _escena;		// Escena a la que se llamará con los cambios
	
	// Ir a la escena del memory
	protected override bool ProcesarPulsacion()
	{
		// El LevelManager
		LevelManager.Instance.IrAMenu(_escena);
		return true;
	}
}
