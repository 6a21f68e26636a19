/*
 * Drives the collection screen through a small state machine fed by button entries and the Escape
 * key. Page-turn entries hide both navigation buttons and ask the Album to turn; the Album calls
 * FinPasarPagina when the turning ends, which restores the buttons and reopens input. Scene
 * changes set the target name, fire an animator trigger and load the scene through a delayed
 * Invoke. If no GameManager exists, a fallback scene is loaded instead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ColeccionablesManager : MonoBehaviour
{
    /// <summary>
    /// estado starts as inicial, so every entry except Atras is ignored until the first
    /// FinPasarPagina arrives.
    /// </summary>
    enum Estados { inicial, pasandoPagina, esperandoEntrada, cargando, valorando }
    Animator _animator;
    public Album _album;
    public BotonFicha _botonAdelante, _botonAtras;
    ContadorEstrellas _contadorEstrellas;

    public LayerMask _mascaraBotones;
    string _escena;

    GameManager _gm;
    MusicManager _mm;
    bool _saliendo;

    Estados estado;
    // Start is called before the first frame update
    void Start()
    {
        _animator = GetComponent<Animator>();
        _contadorEstrellas = GameObject.Find("MarcoEstrellas").GetComponent<ContadorEstrellas>();
        if (GameManager.Instance)
        {
            _gm = GameManager.Instance;
            _gm.EnPantallaColeccion = true;    
        }
        else
        {
            SceneManager.LoadScene("company");
        }
    }

    public void EntradaMenu(string entrada)
    {
        MaquinaEstados(entrada);
    }
    void EntregarEstrellas()
    {
        if(!DatosJuego.SabeCambiarDeEscena && _gm.Escenario > 0) {
            DatosJuego.SabeCambiarDeEscena = true;
            DatosJuego.TutoCambiarDeEscenaPendiente = false;
        }
        ContadorEstrellas.Instance.Entregar(Vector3.zero);
    }

    // Update is called once per frame
    void Update()
    {
        if(!_saliendo && Input.GetKeyDown(KeyCode.Escape))
        {
            MaquinaEstados("Atras");
        }
    }
    void MaquinaEstados(string entrada)
    {
        // Atras works in any state except cargando, and _saliendo makes it one-shot, so repeated
        // Escape presses schedule only one load.
        if (estado != Estados.cargando && entrada == "Atras" && !_saliendo)
        {
            _saliendo = true;
            _animator.SetTrigger("IrAEscena");
            _escena = "Menu";
            estado = Estados.cargando;
            Invoke("CargarEscena", 1);
        }
        // These are separate ifs rather than else-ifs; once Atras has set cargando, none of the
        // later branches match.
        if (estado == Estados.esperandoEntrada)
        {
            if (entrada == "FichaAtras")
            {
                estado = Estados.pasandoPagina;
                _botonAtras.Visible = false;
                _botonAdelante.Visible = false;
                _album.PasarPagina(-1);
            }
            else if (entrada == "FichaAdelante")
            {
                estado = Estados.pasandoPagina;
                _botonAtras.Visible = false;
                _botonAdelante.Visible = false;
                _album.PasarPagina();
            }
            else if (entrada == "Puzzle")
            {
                _escena = "Mosaico";
                // The load happens one second after the IrAEscena trigger fires.
                Invoke("CargarEscena", 1);
                _animator.SetTrigger("IrAEscena");
                estado = Estados.cargando;
            }
            else if (entrada == "Memory")
            {
                _escena = "Memory";
                Invoke("CargarEscena", 1);
                _animator.SetTrigger("IrAEscena");
                estado = Estados.cargando;
            }
            else if (entrada == "Valorar")
            {
                _animator.SetTrigger("Valorar");
                estado = Estados.valorando;
            }
        }
        if (estado == Estados.valorando)
        {
            if (entrada == "ConfirmarValoracion")
            {
                Application.OpenURL("market://details?id=com.BraraFen.BuddySchool");
                _gm.Valorado = true;
                estado = Estados.esperandoEntrada;
                _animator.SetTrigger("OcultarValorar");
                // After confirming, the collection scene reloads two seconds later, so Cromo
                // objects check Valorado again when they start.
                _escena = "Coleccion";
                Invoke("CargarEscena", 2);
            }
            else if (entrada == "AtrasValorar")
            {
                _animator.SetTrigger("OcultarValorar");
                estado = Estados.esperandoEntrada;
            }
        }
    }
    public void FinPasarPagina(bool primeraPagina, bool ultimaPagina)
    {
        // A turn that finishes during cargando leaves both buttons hidden and the state unchanged.
        if (estado != Estados.cargando)
        {
            // On the first page primeraPagina is true, so only the forward button reappears,
            // unless that page is also the last one.
            _botonAtras.Visible = !primeraPagina;
            _botonAdelante.Visible = !ultimaPagina;
            estado = Estados.esperandoEntrada;
        }
    }
    public void CargarEscena()
    {
        SceneManager.LoadScene(_escena);
    }
}
