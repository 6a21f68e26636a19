using UnityEngine;

public class BotonAbrirColeccion : BotonGenerico
{
    //--- Componentes
    private MenuManager _menuManager;

    //--- Métodos de MonoObj
    private void Start()
    {
        _menuManager = MenuManager.Instance;
    }

    //--- Métodos de Botón Genérico

    protected override bool ProcesarPulsacion()
    {
		// Opens the collection in the current scenario of the menu.
		return _menuManager.EntradaMenu("Coleccion", _menuManager.Escenario);
	}
}
