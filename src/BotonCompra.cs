using UnityEngine;

public class BotonCompra : BotonGenerico
{
    //--- Componentes
	public GameObject _esperaComprar; // Panel itermedio de espera
	
	// Estado actual
	private bool _esperando;

    //--- Métodos de Botón Genérico

    protected override bool ProcesarPulsacion()
    {
        // Presses are ignored while the waiting panel is shown.
        if (IAPManager.Instance && _esperaComprar && !_esperando)
        {
            // Mostramos panel de espera
            _esperaComprar.SetActive(true);
            _esperando = true;
            // The panel always closes after 5 seconds, whatever the result of the purchase.
            Invoke("FinEspera", 5.0f);

            // Pedimos compra a IAP
            IAPManager.Instance.Comprar();
        }
		
        return true;
    }
    
    // Ocultamos panel de espera
    void FinEspera()
	{
		_esperaComprar.SetActive(false);
		_esperando = false;
	}
}
