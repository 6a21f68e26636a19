/*
 * Purchase-menu button: whenever it is enabled while the game is premium it hides itself, and
 * otherwise a press asks the menu manager to open the "compra" entry.
 */
using UnityEngine;

public class BotonAbrirCompra : BotonGenerico
{
	//--- Componentes
	private MenuManager _menuManager;
	
	//--- Métodos de MonoObj
	private void OnEnable()
	{		
		if (GameManager.Instance != null && GameManager.Instance.Premium)
		{
			gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		if (MenuManager.Instance != null)
		{
			_menuManager = MenuManager.Instance;
		}
	}
	
	//--- Métodos de Botón Genérico
	
	protected override bool ProcesarPulsacion()
	{
		// Returns false when no menu manager existed at Start.
		if (_menuManager)
			return _menuManager.EntradaMenu("compra", -2);
		return false;
	}
}
