using UnityEngine;

public class BotonEntrada : BotonGenerico
{
    //--- Componentes
	public string Entrada;
    private MenuManager _menuManager;

    //--- Métodos de MonoObj
	private void Start()
	{
        _menuManager = MenuManager.Instance;
	}

    //--- Métodos de Botón Genérico

    protected override bool ProcesarPulsacion()
    {
		// -2 is passed as the scenario for plain menu entries.
		return _menuManager.EntradaMenu(Entrada, -2);
	}
}
