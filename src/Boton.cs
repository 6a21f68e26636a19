/*
 * Menu button that starts a game only once the game before it in activation order has been played.
 * Start shows the lock for locked buttons, animates the first unlocked but unplayed one and
 * records it in IndicadorUltimoJuego. A press asks the StageManager of its Escenario whether the
 * game may open. If so, an unlocked button stores Tematica and activationOrder in GameManager and
 * enters the menu, while a locked one shows the arrows.
 */
using UnityEngine;

public class Boton : BotonGenerico
{
    public string Entrada;
    public int Escenario;
    public int Tematica;
    private MenuManager _menuManager;
    public int activationOrder;
    private bool activado;
    public GameObject candado;
    private Animator _anim;

    void Awake()
    {
        _anim = GetComponent<Animator>();
    }

    void Start()
    {
        _menuManager = MenuManager.Instance;

        // Order 0 is always unlocked; order 3, for example, unlocks only after order 2 has been
        // played.
        if (activationOrder > 0 && !DatosJuego.GetJugado(activationOrder - 1))
        {
            activado = false;
        }
        else
        {
            activado = true;
        }

        if (candado != null)
        {
            candado.SetActive(!activado);

            if (_anim != null)
            {
                if (!activado)
                {
                    _anim.enabled = false;
                }
                else if (!DatosJuego.GetJugado(activationOrder))
                {
                    // These are static fields, so if several buttons qualify, the last one whose
                    // Start runs overwrites the others.
                    _anim.SetTrigger("Elegido");

                    IndicadorUltimoJuego.BotonUltimoJuego = transform;
                    IndicadorUltimoJuego.EscenarioUltimoJuego = Escenario;
                }
            }
        }
    }

    protected override bool ProcesarPulsacion()
    {
        // An Escenario with no registered StageManager makes the press do nothing and return
        // false.
        if (StageManager.stageManagers.ContainsKey(Escenario) && StageManager.stageManagers[Escenario].IntentarAbrirJuego(activationOrder))
        {
            if (activado)
            {
                GameManager.Instance.Tematica = Tematica;
                GameManager.Instance.OrdenJuego = activationOrder;
                // The press result is whatever EntradaMenu returns.
                return _menuManager.EntradaMenu(Entrada, Escenario);
            }
            else if (IndicadorUltimoJuego.Instance != null)
            {
                IndicadorUltimoJuego.Instance.ActivateArrows();
            }
        }

        return false;
    }
}
