/*
 * When pressed, asks the current level manager to leave for the _escena scene.
 */
using UnityEngine;

public class BotonVolver : BotonGenerico {

    public string _escena = "Menu";

	protected override bool ProcesarPulsacion() {
        LevelManager.Instance.IrAMenu(_escena);
        return true;
    }
}
