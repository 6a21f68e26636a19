using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;


/**
 * @brief	Administrator for menu stuff.
 */

public class MenuManager : MonoBehaviour
{
    [Tooltip("Distance between camera positions for each stage")]
    private float screenWidth = 16;

    private float[] posicionesCamara;

    [Tooltip("Reference to the stars indicator")]
    public IndicadorEscena indicadorEscena;

    [Tooltip("Reference to the HUD that functions as menu")]
    public GameObject HUDStages;

    [Tooltip("Reference to the buy button on main menu")]
    public GameObject BuyButtonMain;

    [Tooltip("Reference to the button that shows current difficulty")]
    public GameObject BotonNivel;

    private static MenuManager s_manager = null;
    public static MenuManager Instance { get { return s_manager; } }

    [Tooltip("Configuración de las notificaciones de los cromos")]
    public NotificacionCromo[] notificacionCromos;

    private Animator _animCromos;
    private ParticleSystem _fxCromos;

    [Tooltip("Reference to the object used to signal new games unlocked with buying a new stage")]
    public GameObject indicadorNuevoJuego;

    private string _escena;
    private Animator _animator;
    public Bandera[] Banderas;
    private ContadorEstrellas _contadorEstrellas;

    [Tooltip("Reference to the game object that contains the stage purchase dialog")]
    public GameObject PantallaCompra;

    // Pantalla para seleccionar la edad
    private int escenarioAntesDeCompra = -1;
    private Animator _animPantallaSeleccionaEdad;
    private EasyFontTextMesh _textoEdad;
    private SpriteRenderer _spriteBotonPlayEdad;
    private CircleCollider2D _colliderBotonPlayEdad;
    private MeshRenderer _indicadorparpadeante;
    private MeshRenderer _meshTextoEdad;
    public GameObject SeleccionadoBasico, SeleccionadoIntermedio, SeleccionadoDificil;  //Checks de seleccion de nivel
    private CircleCollider2D _colliderBotonAtrasEdad;
    private SpriteRenderer _spriteBotonAtrasEdad;

    // Boton de play principal
    private CircleCollider2D _colliderBotonPlay;

    // Selección de idioma
    private GameManager _gm;
    private MusicManager _mm;
    private Animator _animSelIdioma;
    private SpriteRenderer _spriteSelIdioma;

    // Animador escenario
    private Animator _animConfig;

    // Controles de sonido
    public SpriteRenderer _spriteAudio;
    public EasyFontTextMesh _textoAudio;
    public Sprite AudioOn, AudioOff;

    // Donde aparece el indicador de nivel
    private Localizator _nivelIndicador;

    // Estados del menú
    enum EstadoMenu
    {
        Principal, Escenarios, Configuracion, Edad, Compra, Saliendo, MostrandoCromo, Idiomas, SaliendoEdad, Transicion
    }
    private EstadoMenu estado;
    private EstadoMenu estadoAnterior;

    // Ocultar candados en nivel en curso
    private GameObject Candado2, Candado3;

    // Guardamos la posición inicial del Bisonte
    private Vector2 _positionInicial;
    public GameObject _buddyTransicion;


    /**
	 * @brief	Gets or sets the Stage we are
	 */

    public int Escenario
    {
        get
        {
            if (_gm != null)
            {
                return _gm.Escenario;
            }
            return -1;
        }
        set
        {
            if (_gm != null)
            {
                _gm.Escenario = value;
            }
        }
    }

    /**
	 * @brief	Awakes this instance and sets its singleton instance
	 */

    void Awake()
    {
        s_manager = this;
    }

    /**
	 * @brief	Destroys the object. Removes the singleton reference.
	 */

    void OnDestroy()
    {
        s_manager = null;
    }

    /**
	 * @brief	Positions the camera based on level
	 */

    void Start()
    {
        if (TouchCamera.Instance != null)
        {
            // La cámara no debe moverse aún
            TouchCamera.Instance.active = false;
        }

        Analytics.CustomEvent("MenuCargado");

        // Configuramos las posiciones que movemos la cámara
        screenWidth = Camera.main.orthographicSize * Screen.width * 2.0f / Screen.height;

        Vector3 posicInicial = new Vector3(20, 0, -10);
        // The array is sized by the stage count, so an index missing from the dictionary leaves
        // its slot at 0.
        posicionesCamara = new float[StageManager.stageManagers.Count];
        for (int i = 0; i < StageManager.stageManagers.Count; i++)
        {
            if (StageManager.stageManagers.ContainsKey(i))
            {
                posicionesCamara[i] = posicInicial.x;
                StageManager.stageManagers[i].ColocarStage(posicInicial, screenWidth);
                // Each stage sits one screen width plus a 4-unit gap after the previous one,
                // starting at x = 20.
                posicInicial.x += screenWidth + 4;
            }
        }
        if (TouchCamera.Instance != null)
        {
            // The camera may drift 0.2 units before the first stage and 1.5 after the last; this
            // needs at least one stage, or the indexing throws.
            TouchCamera.Instance.minPosition = posicionesCamara[0] - 0.2f;
            TouchCamera.Instance.maxPosition = posicionesCamara[posicionesCamara.Length - 1] + 1.5f;
        }

        _animCromos = GameObject.Find("Cromos").GetComponent<Animator>();
        _fxCromos = GameObject.Find("FXCromoConseguido").GetComponent<ParticleSystem>();
        _animator = GetComponent<Animator>();

        _contadorEstrellas = GameObject.Find("MarcoEstrellas").GetComponent<ContadorEstrellas>();

        _animPantallaSeleccionaEdad = GameObject.Find("PantallaSeleccionaEdad").GetComponent<Animator>();
        _textoEdad = GameObject.Find("TextoNumeroAnos").GetComponent<EasyFontTextMesh>();
        _colliderBotonPlayEdad = GameObject.Find("BotonPlayEdad").GetComponent<CircleCollider2D>();
        _spriteBotonPlayEdad = GameObject.Find("BotonPlayEdadSprite").GetComponent<SpriteRenderer>();
        _indicadorparpadeante = GameObject.Find("IndicadorParpadeante").GetComponent<MeshRenderer>();
        _meshTextoEdad = GameObject.Find("TextoNumeroAnos").GetComponent<MeshRenderer>();

        _colliderBotonAtrasEdad = GameObject.Find("BotonAtrasEdad").GetComponent<CircleCollider2D>();
        _spriteBotonAtrasEdad = GameObject.Find("BotonAtrasEdad").GetComponent<SpriteRenderer>();

        _colliderBotonPlay = GameObject.Find("BotonPlay").GetComponent<CircleCollider2D>();
        _animSelIdioma = GameObject.Find("BotonIdioma").GetComponent<Animator>();
        _animConfig = GameObject.Find("BotonConfig").GetComponent<Animator>();
        _spriteSelIdioma = GameObject.Find("BotonIdioma").GetComponent<SpriteRenderer>();
        _nivelIndicador = GameObject.Find("IndicadorNivel").GetComponent<Localizator>();

        // Guardamos la posición inicial del Bisonte
        _positionInicial = GameObject.Find("camionMenu").transform.position;

        // Ocultar candados en mini juegos en curso
        Candado2 = GameObject.Find("Candado2");
        Candado3 = GameObject.Find("Candado3");

        if (GameManager.Instance != null)
        {
            _gm = GameManager.Instance;
            _mm = MusicManager.Instance;

            _gm.EnPantallaColeccion = false;

            cambiarBandera(DatosJuego.Idioma);

            // Ajustamos los controles de sonido
            if (Escenario < 0)
            {
                estado = EstadoMenu.Principal;
            }
            else
            {
                estado = EstadoMenu.Escenarios;
            }
            // Self-assignment is kept so the GameManager setter runs again with the current stage.
            _gm.Escenario = _gm.Escenario;
            ActualizarBotonSilencio();

            // Estado de la pantalla de la edad
            if (_gm.Edad == 0)
            {
                _textoEdad.Text = string.Empty;
                _indicadorparpadeante.enabled = true;
                _meshTextoEdad.enabled = false;
            }
            else
            {
                _textoEdad.Text = _gm.Edad.ToString();
                _indicadorparpadeante.enabled = false;
                _meshTextoEdad.enabled = true;
            }

            // Estado de la selección de edades
            if (_gm.Nivel == 0)
            {
                BotonNivel.SetActive(true);
                _nivelIndicador.Localizar("Básico");
            }
            else if (_gm.Nivel == 1)
            {
                BotonNivel.SetActive(true);
                _nivelIndicador.Localizar("Intermedio");
            }
            else if (_gm.Nivel == 2)
            {
                BotonNivel.SetActive(true);
                _nivelIndicador.Localizar("Difícil");
            }
            else
            {
                BotonNivel.SetActive(false);
            }

            VisualizarElementosPorNivel();

            // Animamos el entrar si volvemos de una escena
            if (Escenario < 0)
            {
                _animator.SetTrigger("MenuPrincipal");
            }
            else
            {
                _animator.SetTrigger("VolverDePuzzle");
            }

        }
        else
        {
            // Without a GameManager the menu cannot work, so the game goes back through the scene
            // named "company".
            SceneManager.LoadScene("company");
        }
    }

    /**
	 * @brief	Give us the position of the camera for the closest stage.
	 *
	 * @param 	currentPosition			The current position of the camera
	 * @param 	targetPosition		You get the target position in here
	 *
	 * @return	True if everything works as it should.
	 */

    public bool GetClosestPosition(float currentPosition, out float targetPosition)
    {
        // Falls back to the first stage position; the snap is only applied while browsing stages.
        targetPosition = posicionesCamara[0];

        if (estado == EstadoMenu.Escenarios)
        {
            // Stages further than two screen widths from the camera are never chosen; if none is
            // that close, index 0 is kept.
            float bestDistance = screenWidth * 2;
            int bestIndex = 0;
            for (int i = 0; i < posicionesCamara.Length; i++)
            {
                if (Mathf.Abs(posicionesCamara[i] - currentPosition) < bestDistance)
                {
                    bestDistance = Mathf.Abs(posicionesCamara[i] - currentPosition);
                    targetPosition = posicionesCamara[i];
                    bestIndex = i;
                }
            }

            // Encendemos la luz del escenario seleccionado
            Escenario = bestIndex;
            indicadorEscena.LuzEncendida = bestIndex;

            return true;
        }
        else
        {
            return false;
        }
    }

    /**
	 * @brief	Receives the back button action
	 */

    void Update()
    {
        // The Escape key is the Android back button; in the main menu it closes the game,
        // elsewhere it goes back one step.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (estado == EstadoMenu.Principal)
            {
                MaquinaEstados("cerrarjuego");
            }
            else
            {
                MaquinaEstados("atras");
            }
        }
    }

    /**
	 * @brief	Colocar la camara en su posición correcta.
	 */

    public void ColocarCamara()
    {
        // Colocamos la cámara en su posición
        int posicion = Escenario;

        // A negative stage means the main menu: the camera is parked at x = -30, dragging is
        // disabled and the buy button shows unless the game is Premium.
        if (posicion < 0)
        {
            if (TouchCamera.Instance != null)
            {
                // Ya no permitimos movimiento de cámara
                TouchCamera.Instance.active = false;
            }

            estado = EstadoMenu.Principal;
            HUDStages.SetActive(false);
            if (DatosJuego.Premium)
            {
                BuyButtonMain.SetActive(false);
            }
            else
            {
                BuyButtonMain.SetActive(true);
            }

            Camera.main.transform.localPosition = new Vector3(-30, 0, -10);
        }
        else
        {
            Camera.main.transform.localPosition = new Vector3(posicionesCamara[posicion], 0, -10);

            // Permitimos el movimiento de la cámara
            if (TouchCamera.Instance != null)
            {
                TouchCamera.Instance.active = true;
            }
            estado = EstadoMenu.Escenarios;
            BuyButtonMain.SetActive(false);
            HUDStages.SetActive(true);
            indicadorEscena.LuzEncendida = posicion;
        }

        // Activamos o desactivamos los objetos que se mueven (normalmente porque desaparecen o reaparecen)
        ActivarBichosMenu(posicion < 0);
    }

    /**
     * @brief	Entregar una entrada al escenario. Da informaci?n del escenario a la funci?n de entrada a la m?quina de estados
     *
     * @param 	entrada				El texto de la entrada
     * @param 	escenario			El escenario que recibe la entrada
     *
     * @return	Verdadero en caso de que se produzca un cambio en la m?quina de estados
     */

    public bool EntradaMenu(string entrada, int escenario = -2)
    {
        // The default -2, or any negative stage, passes the input straight to the state machine.
        if (escenario < 0)
        {
            return MaquinaEstados(entrada);
        }
        else
        {
            // Solo hacemos caso si el escenario es el actual y está desbloqueado
            if (!StageManager.stageManagers.ContainsKey(escenario) || StageManager.stageManagers[escenario].Desbloqueado)
            {
                _gm.Escenario = escenario;
                return MaquinaEstados(entrada);
            }
        }
        return false;
    }

    /**
     * @brief	Mover a un nuevo escenario. Lo pide el detector de eventos en cadete, cuando las flechas se activan. Lo hace directamente sin animacion ni nada
     *
     * @param 	nuevoEscenario			El nuevo escenario
     */
    public void MoverAEscenario(int nuevoEscenario)
    {
        // Out-of-range indices are ignored, so the arrows stop at the first and last stage.
        if (nuevoEscenario >= 0 && nuevoEscenario < StageManager.stageManagers.Count)
        {
            Escenario = nuevoEscenario;
            TouchCamera.Instance.GoToOtherPosition(posicionesCamara[Escenario]);
            indicadorEscena.LuzEncendida = Escenario;
        }
    }

    /**
	 * @brief	Maquina de estados con la reacci?n a los botones
	 *
	 * @param 	entrada	La entrada recibida.
	 *
	 * @return	True si se entiende la entrada.
	 */

    bool MaquinaEstados(string entrada)
    {
        bool workAround = false;

        if (estado == EstadoMenu.Escenarios)
        {
            // Each mini-game button needs the current stage unlocked; the scene loads 1.5 s later
            // so the exit animation can play.
            if (entrada == "Minijuego1" && StageManager.stageManagers[Escenario].Desbloqueado)
            {
                estado = EstadoMenu.Saliendo;
                _animator.SetTrigger("IrAEscena");
                _escena = "Rompecabezas";
                Invoke("CargarEscena", 1.5f);
            }
            else if (entrada == "Minijuego2" && StageManager.stageManagers[Escenario].Desbloqueado)
            {
                estado = EstadoMenu.Saliendo;
                _animator.SetTrigger("IrAEscena");
                _escena = "Contar";
                Invoke("CargarEscena", 1.5f);
            }
            else if (entrada == "Minijuego3" && StageManager.stageManagers[Escenario].Desbloqueado)
            {
                estado = EstadoMenu.Saliendo;
                _animator.SetTrigger("IrAEscena");
                _escena = "Globos";
                Invoke("CargarEscena", 1.5f);
            }
            else if (entrada == "Minijuego4" && StageManager.stageManagers[Escenario].Desbloqueado)
            {
                estado = EstadoMenu.Saliendo;
                _animator.SetTrigger("IrAEscena");
                _escena = "Puzzle";
                Invoke("CargarEscena", 1.5f);
            }
            else if (entrada == "Minijuego5" && StageManager.stageManagers[Escenario].Desbloqueado)
            {
                estado = EstadoMenu.Saliendo;
                _animator.SetTrigger("IrAEscena");
                _escena = "reloj";
                Invoke("CargarEscena", 1.5f);
            }
            else if (entrada == "Minijuego6" && StageManager.stageManagers[Escenario].Desbloqueado)
            {
                estado = EstadoMenu.Saliendo;
                _animator.SetTrigger("IrAEscena");
                _escena = "Memory";
                Invoke("CargarEscena", 1.5f);
            }
            else if (entrada == "Coleccion")
            {
                estado = EstadoMenu.Saliendo;
                _animator.SetTrigger("IrAEscena");
                _escena = "Coleccion";
                Invoke("CargarEscena", 1.5f);
            }
            else if (entrada == "atras")
            {
                estado = EstadoMenu.Transicion;
                _gm.Escenario = -1;
                _animator.SetTrigger("CambiarEscenario");
            }
            else if (entrada == "compra")
            {
                // The current stage is remembered so closing the purchase screen returns the
                // camera to it.
                escenarioAntesDeCompra = Escenario;
                estado = EstadoMenu.Compra;
                _animator.SetTrigger("AparicionCompra");
            }
            else if (entrada == "mostrarcromo")
            {
                estado = EstadoMenu.MostrandoCromo;  // El cromo se muestra sobre el HUD
            }

            // Disparadores para cambiar de escenario
            else if (entrada == "flecha-derecha")
            {
                MoverAEscenario(Escenario + 1);
            }
            else if (entrada == "flecha-izquierda")
            {
                MoverAEscenario(Escenario - 1);
            }

            // Desactivamos los botones de escenarios
            if (estado != EstadoMenu.Escenarios && TouchCamera.Instance != null)
            {
                // No permitimos mover la cámara
                TouchCamera.Instance.active = false;
            }
        }

        // Pantalla de cromos
        else if (estado == EstadoMenu.MostrandoCromo)
        {
            if (entrada == "Coleccion")
            {
                estado = EstadoMenu.Saliendo;
                _animator.SetTrigger("IrAEscena");
                _escena = "Coleccion";
                Invoke("CargarEscena", 1.5f);
            }
        }

        // Menú principal
        else if (estado == EstadoMenu.Principal)
        {
            if (entrada == "cerrarjuego")
            {
                Debug.Log("Closing Buddy School");
                Application.Quit();
            }
            else if (entrada == "Play")
            {
                // Si no tenemos la edad, la preguntamos
                if (_gm.Edad != 0)
                {
                    _gm.Escenario = 0;
                    estado = EstadoMenu.Escenarios;
                    _animator.SetTrigger("CambiarEscenario");
                }
                else
                {
                    _animPantallaSeleccionaEdad.SetTrigger("AparecerPantallaEdad");
                    estado = EstadoMenu.Edad;
                }
            }
            else if (entrada == "compra")
            {
                escenarioAntesDeCompra = Escenario;
                estado = EstadoMenu.Compra;
                _animator.SetTrigger("AparicionCompra");
            }
            else if (entrada == "idioma")
            {
                _animSelIdioma.SetBool("Mostrando", true);
                estado = EstadoMenu.Idiomas;
            }
            else if (entrada == "cambiarNivel")
            {
                _animPantallaSeleccionaEdad.SetTrigger("AparecerPantallaEdad");
                estado = EstadoMenu.Edad;
                _colliderBotonAtrasEdad.enabled = true;
                _spriteBotonAtrasEdad.enabled = true;
            }
            else if (entrada == "config")
            {
                estado = EstadoMenu.Configuracion;
                _animConfig.SetTrigger("Cambiar");
            }
            else if (entrada == "cinematica")
            {
                estado = EstadoMenu.Saliendo;
                _animator.SetTrigger("IrAEscena");
                _escena = "Cinematica";
                Invoke("CargarEscena", 1.5f);
            }
            else if (entrada == "valora")
            {
                _valorar();
            }
        }
        else if (estado == EstadoMenu.Configuracion)
        {
            if (entrada == "creditos-config")
            {
                workAround = true; // En este caso no hay cambio de estado y necesitamos cambiar el reloj de la última vez que el menú cambió de estado
                estado = EstadoMenu.Saliendo;
                _animator.SetTrigger("IrAEscena");
                _escena = "creditos";
                Invoke("CargarEscena", 1.5f);
            }
            else if (entrada == "masJuegos-config")
            {
                workAround = true; // En este caso no hay cambio de estado y necesitamos cambiar el reloj de la última vez que el menú cambió de estado
                Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
            }
            else if (entrada == "audio-config")
            {
                workAround = true; // En este caso no hay cambio de estado, y necesitamos cambiar el reloj de la última vez que el menú cambió de estado
                _mm.Sonido = !_mm.Sonido;
                ActualizarBotonSilencio();
            }
            else if (entrada == "atras-config")
            {
                estado = EstadoMenu.Principal;
                _animConfig.SetTrigger("Cambiar");
            }
        }
        // Pantalla de compras
        else if (estado == EstadoMenu.Compra)
        {
            // Closing the purchase screen restores the earlier stage, which also puts the camera
            // and HUD back.
            if (entrada == "volver-compra" || entrada == "salir")
            {
                Escenario = escenarioAntesDeCompra;
                ColocarCamara();
                _animator.SetTrigger("DesaparicionCompra");
            }
        }

        // Pantalla de edad
        else if (estado == EstadoMenu.Edad)
        {
            if (entrada == "PlayEdad" || entrada == "AtrasEdad")
            {
                // Ocultamos la pantalla de edad
                workAround = true; // En este caso no hay cambio de estado y necesitamos cambiar el reloj de la última vez que el menú cambió de estado
                estado = EstadoMenu.SaliendoEdad;
                _animPantallaSeleccionaEdad.SetTrigger("OcultarPantallaEdad");
                _spriteBotonPlayEdad.enabled = false;
                _colliderBotonPlayEdad.enabled = false;
                _colliderBotonPlay.enabled = true;
                BotonNivel.SetActive(true);

                // Guardamos la edad de los niños y creamos la sección apropiada (solo cuando la edad cambia)
                int edad;
                // An empty or unparsable age counts as 1, which puts it in the Básico level.
                if (!int.TryParse(_textoEdad.Text, out edad))
                {
                    edad = 1;
                }
                // Analytics and the counting explanation reset run only when a new age is
                // confirmed. Going back or confirming the same age restores the stored number on
                // screen, and the level follows the stored age.
                if (entrada == "PlayEdad" && _gm.Edad != edad)
                {
                    DatosJuego.ComprobarConteoExplicado = false;
                    if (_gm.Edad == 0)
                    {
                        Analytics.CustomEvent("EdadIntroducida", new Dictionary<string, object> { { "edad", edad } });
                    }
                    else
                    {
                        Analytics.CustomEvent("EdadCambiada", new Dictionary<string, object> { { "edad", edad } });
                    }
                    _gm.Edad = edad;
                }
                else
                {
                    edad = _gm.Edad;
                    _textoEdad.Text = _gm.Edad.ToString();
                }

                // Goes into the stages after 3 seconds, giving the age screen time to hide.
                Invoke("ArrancarJuegoDesdeEdad", 3.0f);

                SeleccionadoBasico.SetActive(false);
                SeleccionadoIntermedio.SetActive(false);
                SeleccionadoDificil.SetActive(false);

                // Ages up to 5 give Básico, 6 and 7 give Intermedio, and 8 or more give Difícil.
                if (edad <= 5)
                {
                    SeleccionadoBasico.SetActive(true);
                    _gm.Nivel = 0;
                    _nivelIndicador.Localizar("Básico");
                }
                else if (edad <= 7)
                {
                    SeleccionadoIntermedio.SetActive(true);
                    _gm.Nivel = 1;
                    _nivelIndicador.Localizar("Intermedio");
                }
                else
                {
                    SeleccionadoDificil.SetActive(true);
                    _gm.Nivel = 2;
                    _nivelIndicador.Localizar("Difícil");
                }
                VisualizarElementosPorNivel();
            }
            else if (entrada == "EdadBorrar")
            {
                workAround = true; // En este caso no hay cambio de estado y necesitamos cambiar el reloj de la última vez que el menú cambió de estado
                _textoEdad.Text = string.Empty;
                _colliderBotonPlayEdad.enabled = false;
                _spriteBotonPlayEdad.enabled = false;
                _indicadorparpadeante.enabled = true;
                _meshTextoEdad.enabled = false;
            }
            else if (entrada.Length > 4 && entrada.Substring(0, 4) == "Edad" && _textoEdad.Text.Length < 2)
            {
                workAround = true; // En este caso no hay cambio de estado y necesitamos cambiar el reloj de la última vez que el menú cambió de estado
                _textoEdad.Text = _textoEdad.Text + entrada.Substring(4);
                // A leading zero is rejected by clearing the text, so the Play button only appears
                // for an age above 0.
                if (int.Parse(_textoEdad.Text) > 0)
                {
                    _colliderBotonPlayEdad.enabled = true;
                    _spriteBotonPlayEdad.enabled = true;
                    _indicadorparpadeante.enabled = false;
                    _meshTextoEdad.enabled = true;
                }
                else
                {
                    _textoEdad.Text = string.Empty;
                }

            }
        }
        else if (estado == EstadoMenu.Idiomas)
        {
            if (entrada == "idioma")
            {
                _animSelIdioma.SetBool("Mostrando", false);
                estado = EstadoMenu.Principal;
            }
        }

        // estadoAnterior records the last state that was reported, so a repeated input that leaves
        // the state unchanged returns false.
        bool respuesta = estado != estadoAnterior || workAround;
        if (respuesta)
        {
            estadoAnterior = estado;
        }
        return respuesta;
    }

    /**
	 * @brief	Actualiza visualmente el botón del sonido (para mostrar que está pulsado o no).
	 */

    void ActualizarBotonSilencio()
    {
        if (_mm.Sonido)
        {
            _spriteAudio.sprite = AudioOn;
            _textoAudio.Text = "Audio\nactivado";
            _textoAudio.GetComponent<Localizator>().Localizar("Audio\nactivado");
        }
        else
        {
            _spriteAudio.sprite = AudioOff;
            _textoAudio.Text = "Audio\ndesactivado";
            _textoAudio.GetComponent<Localizator>().Localizar("Audio\ndesactivado");
        }
    }

    /**
	 * @brief	Arranca el juego una vez que hemos introducido la edad del niño.
	 */

    public void ArrancarJuegoDesdeEdad()
    {
        estado = EstadoMenu.Escenarios;
        _gm.Escenario = 0;
        _animator.SetTrigger("CambiarEscenario");
    }

    /**
	 * @brief	Carga la escena pretendida.
	 */

    public void CargarEscena()
    {
        SceneManager.LoadScene(_escena);
    }

    /**
	 * @brief	Cambia el idioma del juego y la imagen de su bandera.
	 *
	 * @param 	idioma	The idioma.
	 *
	 * @return	True if the menu state changed.
	 */

    public bool CambiarIdioma(string idioma)
    {
        _gm.SeleccionarIdioma(idioma);
        cambiarBandera(idioma);

        // Empty text makes each Localizator re-translate its current content into the new
        // language.
        Localizator[] localizadores = GetComponentsInChildren<Localizator>();
        foreach (Localizator localizator in localizadores)
        {
            localizator.Localizar(string.Empty);
        }
        // Closes the language selector through the state machine.
        return MaquinaEstados("idioma");
    }

    /**
	 * @brief	Cambia la imagen de la bandera del idioma seleccionado
	 *
	 * @param 	idioma	The idioma.
	 */

    void cambiarBandera(string idioma)
    {
        // When no flag matches the language, the current sprite is kept.
        foreach (Bandera bandera in Banderas)
        {
            if (bandera.Idioma == idioma)
            {
                _spriteSelIdioma.sprite = bandera.Boton;
                break;
            }
        }
    }

    /**
	 * @brief	Valorar nuestra APP
	 */

    void _valorar()
    {
        Application.OpenURL("market://details?id=com.examplestudio.buddyschool");
        DatosJuego.Valorado = true;
    }

    /**
	 * @brief	Eventos de detección
	 *
	 * @param 	other	The other.
	 */
    void OnTriggerEnter2D(Collider2D other)
    {
        // Anything entering the trigger goes back to the start position saved from camionMenu,
        // which makes moving elements loop.
        other.gameObject.transform.position = _positionInicial;
    }

    /**
	 * @brief	Adelantar risa buddy
	 */
    public void AdelantarRisaBuddy()
    {
        // Starts the BuddyParado animation at 22% of its length.
        _buddyTransicion.GetComponent<Animator>().Play("BuddyParado", 0, 0.22f);
    }

    /**
	 * @brief	Visualizar elementos por nivel
	 */
    public void VisualizarElementosPorNivel()
    {
        // Estado de los cromos de la colección
        // Buscamos y actualizamos todos los objetos pertinentes de la típica manera poco elegante
        GameObject[] ElementosBasicos = GameObject.FindGameObjectsWithTag("ElementosBasicos");
        foreach (GameObject elemento in ElementosBasicos)
        {
            if (elemento.GetComponent<MeshRenderer>())
            {
                elemento.GetComponent<MeshRenderer>().enabled = (_gm.Nivel == 0);
            }
            if (elemento.GetComponent<SpriteRenderer>())
            {
                elemento.GetComponent<SpriteRenderer>().enabled = (_gm.Nivel == 0);
            }
        }

        // Estado de los cromos de la colección
        // Buscamos y actualizamos todos los objetos pertinentes de la típica manera poco elegante
        GameObject[] ElementosIntermedios = GameObject.FindGameObjectsWithTag("ElementosIntermedios");
        foreach (GameObject elemento in ElementosIntermedios)
        {
            // Unlike the basic elements, these tags need a MeshRenderer on every object, or this
            // throws.
            elemento.GetComponent<MeshRenderer>().enabled = (_gm.Nivel == 1);
        }

        // Estado de los cromos de la colección
        // Buscamos y actualizamos todos los objetos pertinentes de la típica manera poco elegante
        GameObject[] ElementosDificiles = GameObject.FindGameObjectsWithTag("ElementosDificiles");
        foreach (GameObject elemento in ElementosDificiles)
        {
            elemento.GetComponent<MeshRenderer>().enabled = (_gm.Nivel == 2);
        }

    }

    /**
	 * @brief	Comprueba los desbloqueos, y se asegura de mostrar algo importante (en vez de, por ejemplo, un cromo) para que el niño pueda actuar. A modo de resumen: comprueba los cromos y los lanza; si no se muestra ninguno, lanza el tutorial de cambio de escenario o el indicador de nuevo juego pendiente.
	 */
    public void ComprobarDesbloqueos()
    {
        // Unlocks run only outside the main menu.
        if (estado != EstadoMenu.Principal)
        {
            int estrellas = _gm.Estrellas;

            // Solución temporal para el tema tutorial escenarios mientras no tenemos actualizada la lógica de las animaciones pendientes UI
            if (!DatosJuego.SabeCambiarDeEscena)
            {
                // A stage past the first proves the child already switches stages, so the tutorial
                // is not needed.
                if (_gm.Escenario > 0)
                {
                    // Si hay escenario seleccionado el tutorial de cambio no puede ser pendiente porque lo habremos sobrepasado
                    DatosJuego.SabeCambiarDeEscena = true;
                    DatosJuego.TutoCambiarDeEscenaPendiente = false;
                }
                else if (DatosJuego.GetJugado(2) && !DatosJuego.GetJugado(3))
                {
                    Debug.Log("Tuto pendiente");
                    DatosJuego.TutoCambiarDeEscenaPendiente = true;
                }
            }

            // Desbloqueo de cromos

            string cromo;
            int estrellasNecesarias, pagina;
            bool completado;
            bool mostrandoCromo = false;  // Lo mostramos si alguno corresponde; el resto tendrán que aplazarse a la próxima entrada en el menú
            // Only one card is shown per menu entry. The others are saved as unlocked without
            // being shown.
            int i = notificacionCromos.Length - 1; // Nos movemos en orden inverso para que salgan en orden (para que si se consigue varios, salga primero el que tiene más estrellas necesarias para conseguirlo)

            while (i >= 0)
            {
                cromo = notificacionCromos[i].Nombre;
                _gm.ObtenerCromo(cromo, out estrellasNecesarias, out completado, out pagina); // Este lo necesitamos para que recorra las estrellas necesarias del cromo
                // A card unlocks when the stars reach its cost and it is not already saved as
                // obtained.
                if (!completado && estrellas >= estrellasNecesarias && !DatosJuego.GetCromo(cromo))
                {
                    // El cromo no está desbloqueado, pero corresponde desbloquearlo
                    if (!mostrandoCromo)
                    {
                        DatosJuego.SetCromo(cromo, true);
                        notificacionCromos[i].ObjetoCromo.SetActive(true);
                        _animCromos.SetTrigger("Mostrar");
                        _fxCromos.Play(true);
                        MaquinaEstados("mostrarcromo");
                        mostrandoCromo = true;
                        _gm.PaginasAPasar = pagina;  // El cromo mostrado, provoca en la página de la colección un movimiento para mostrar que el cromo nuevo está ahí
                        _mm.PlayVictory();
                    }
                    else
                    {
                        // El cromo está desbloqueado, para que no siga saliendo
                        DatosJuego.SetCromo(cromo, true);
                    }
                }
                i--;
            }

            // Desbloqueo de cambio escenario
            if (!mostrandoCromo)
            {
                if (DatosJuego.TutoCambiarDeEscenaPendiente)
                {
                    if (ChangeStageTutorial.Instance != null)
                    {
                        // Mostramos el tutorial
                        ChangeStageTutorial.Instance.StartTutorial();
                    }
                    DatosJuego.TutoCambiarDeEscenaPendiente = false;
                    DatosJuego.SabeCambiarDeEscena = true;
                }
                else if (DatosJuego.IndicarNuevoJuegoPendiente > 0)
                {
                    // Mostramos que hay un nuevo juego en el nuevo escenario si estamos en el mismo escenario donde se desbloqueó el nuevo juego
                    int juegoNuevo = DatosJuego.IndicarNuevoJuegoPendiente;
                    DatosJuego.IndicarNuevoJuegoPendiente = 0;

                    // Games are grouped 3 per stage, so game 7 points to stage 7 / 3 = 2; values
                    // of 15 and above are dropped without being shown.
                    if (juegoNuevo < 15) // No tenemos escenas apropiadas para más de 15
                    {
                        int subStage = juegoNuevo / 3;

                        Vector3 posIndicadorNuevo = indicadorNuevoJuego.transform.position;
                        posIndicadorNuevo.x = posicionesCamara[subStage];

                        indicadorNuevoJuego.transform.position = posIndicadorNuevo;
                        indicadorNuevoJuego.SetActive(true);
                        if (IndicadorUltimoJuego.Instance != null)
                        {
                            IndicadorUltimoJuego.Instance.ActivateArrows();
                        }

                        MoverAEscenario(subStage);
                        if (_mm != null)
                        {
                            _mm.PlayAcierto();
                        }
                    }
                }
            }
        }
    }

    /**
	 * @brief	Entregar estrellas recompensa al terminar una escena de puzzle
	 */
    private void EntregarEstrellas()
    {
        // Calculamos desde donde salen las estrellas
        Vector3 posicion;
        if (StageManager.stageManagers.ContainsKey(_gm.Escenario))
        {
            posicion = StageManager.stageManagers[_gm.Escenario].transform.position;
        }
        else
        {
            posicion = Vector3.zero;
        }

        _contadorEstrellas.Entregar(posicion);
    }

    void InicializarCompras()
    {
        if (IAPManager.Instance)
        {
            IAPManager.Instance.InitializePurchasing();
        }
    }

    /**
	 * @brief	Muestra u oculta el banner de anuncios
	 *
	 * @param 	visible	The visible.
	 */
    void BannerMostrado(int visible)
    {
        // The banner shows only for non-Premium players, when visible is not 0, and while a stage
        // is selected.
        if (AdManager.Instance)
        {
            if (!_gm.Premium && visible != 0 && Escenario >= 0)
            {
                AdManager.Instance.ShowBanner();
            }
            else
            {
                AdManager.Instance.HideBanner();
            }
        }
    }

    /// <summary>
    /// Passes the flag to every MovimientoElementosMenu in the children; ColocarCamara sets it true
    /// only on the main menu.
    /// </summary>
    private void ActivarBichosMenu(bool movimiento)
    {
        MovimientoElementosMenu[] elementos = GetComponentsInChildren<MovimientoElementosMenu>();
        foreach (MovimientoElementosMenu elemento in elementos)
        {
            elemento.Moverse(movimiento);
        }
    }
}
