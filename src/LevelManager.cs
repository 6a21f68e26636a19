/*
 * Abstract base for a scene's game controller. Awake publishes the instance through a static
 * Instance. It holds pause, playing and start-time state for subclasses. SetPausa, SaltarTutorial
 * and IrAMenu are empty hooks. EscapePulsado toggles pause through SetPausa, and Abandonar logs
 * the elapsed time before calling IrAMenu. PartidaTerminada requests an interstitial and records
 * the game's order as played. Analitica sends a custom analytics event named by _nombreEvento.
 */
using UnityEngine;
using UnityEngine.Analytics;

public abstract class LevelManager : MonoBehaviour
{
	// Referencia a este tipo de control
	private static LevelManager s_levelManager = null;

	public static LevelManager Instance
	{
		get { return s_levelManager; }
	}

	protected virtual void Awake()
	{
		s_levelManager = this;
	}

    protected bool _estadoPausa;
    protected bool _jugando;
    protected float _tiempoInicial;

    public string nombreAnaliticas = "test";
    protected virtual string _nombreEvento
    {
        get
        {
            // For example, nombreAnaliticas "test" with Escenario 2 and Nivel 1 gives "testE2N1";
            // without a GameManager the bare name is used.
            string nombre = nombreAnaliticas;
            if (GameManager.Instance)
            {
                nombre += "E" + GameManager.Instance.Escenario + "N" + GameManager.Instance.Nivel;
            }
            return nombre;
        }
    }

    public virtual void PartidaTerminada()
    {
        AdManager.Instance.RequestInterstitial();

        // A negative OrdenJuego skips progress recording entirely.
        if (GameManager.Instance.OrdenJuego >= 0)
        {
            // This runs before SetJugado, so a new pending game (the next order) is flagged only
            // the first time this game is completed.
            if (!DatosJuego.GetJugado(GameManager.Instance.OrdenJuego))
                DatosJuego.IndicarNuevoJuegoPendiente = GameManager.Instance.OrdenJuego + 1;

            DatosJuego.SetJugado(GameManager.Instance.OrdenJuego, 1);       
        }
	}

    public virtual void SetPausa(bool _pausado = true)
    {

    }

    public virtual void SaltarTutorial()
    {

    }

    public virtual void IrAMenu(string escena)
    {

    }

    public virtual void EscapePulsado()
    {
        SetPausa(!_estadoPausa);
    }

    public virtual void Abandonar(string escena)
    {
        // Seconds are floored; 75.9 s since _tiempoInicial is logged as 75.
        int segundos = Mathf.FloorToInt(Time.time - _tiempoInicial);
        Analitica("Abandona", segundos);
        IrAMenu(escena);
    }

    protected void Analitica(string resultado, int segundos = 0, int estrellasGanadas = 0)
    {
        GameManager GM = GameManager.Instance;
        // No event is sent when there is no GameManager.
        if (GM != null)
        {
            int estrellasTotales = GM.Estrellas;

            Analytics.CustomEvent(_nombreEvento, new System.Collections.Generic.Dictionary<string, object>
            {
                {"resultado", resultado },
                {"tiempo", segundos },
                {"estrellasGanadas", estrellasGanadas },
                {"estrellasTotales",  estrellasTotales}
            });
        }
    }
}
