/*
 * When pressed, it sends the credits manager back to the menu if one exists, and it always returns
 * true.
 */
using UnityEngine;

public class BotonCreditos : BotonGenerico
{
	//--- Componentes
	public string Entrada;

    //--- Métodos de Botón Genérico

    protected override bool ProcesarPulsacion()
    {
        if (CreditosManager.Instance)
            CreditosManager.Instance.VolverAlMenu();

        return true;
	}
}
