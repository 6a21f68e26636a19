/*
 * Hidden restore-purchases button. A press shows a waiting object for five seconds while
 * IAPManager restores purchases, and presses during that wait are ignored.
 */
using UnityEngine;

public class BotonRestaurar : BotonGenerico
{
    public GameObject _esperaRestaurar;
    private bool _esperando;

    void Start()
    {
        // Siempre será invisible al inicio
        gameObject.SetActive(false);
    }

    protected override bool ProcesarPulsacion()
    {
        // Pedir a la tienda que restaure los packs
        if (IAPManager.Instance && _esperaRestaurar && !_esperando)
        {
            _esperaRestaurar.SetActive(true);
            _esperando = true;
            // The wait ends after five seconds whether or not the restore has finished; the string
            // must match FinEspera's name.
            Invoke("FinEspera", 5F);
            IAPManager.Instance.Restaurar();
        }

        // Returns true even when no restore was started.
        return true;
    }

    void FinEspera()
    {
        _esperaRestaurar.SetActive(false);
        _esperando = false;
    }
}
