/*
 * Runs a round-based answer game on a clock or metronome scene. Start picks the parameter asset by
 * scenario and level. PreparacionEscena begins the first round, and NuevoEjercicio generates a
 * count or an operation and fills the balloon options with the correct answer plus offset
 * distractors. Taps found in Update, or a clock timeout, end up in Seleccionado, which adjusts the
 * persisted difficulty and lives. The MostrarResultadoCorrecto coroutine then starts the next
 * round or ends the game. ResultadoReloj manages each balloon's visible, frozen or hidden state,
 * and SkipTutorialReloj forwards a button press to SaltarTutorial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Inherits from LevelManager the playing and pause flags, the start time, analytics and the base
/// game-over handling.
/// </summary>
public class RelojManager : LevelManager
{
    //parametros de ajuste segun escenario
    public AjusteParametrosSO[] parametrosA, parametrosB;

    #region Escenario
    //Objetos del escenario
    public GameObject[] relojes;
    public GameObject[] fondos;
    private Vector3 PosicionAAsignar;

    Animator _animator;
    #endregion

    #region Setup basico
    //parametros de ajuste segun nivel
    private AjusteParametrosSO parametros;
    private int escalax;
    private int escalay;
    string SimboloOperacion;        // El simbolo de la operacion
    int _nivel;
    int _escenario;
    #endregion

    #region Referencias
    //Objetos de la UI
    Rigidbody2D _rigidbody;
    Rigidbody2D _rigidbody2;
    EasyFontTextMesh Operacion;
    SpriteRenderer _operacionCentro;
    SpriteRenderer _operacionDerecha;
    SpriteRenderer _operacionIzquierda;
    SpriteRenderer _circuloColor;
    #endregion

    #region parametros del juego
    public Transform[] _posicionesResultados;                               //referencias a todas las posiciones posibles de los globos
    /// <summary>
    /// Not used anywhere in the code shown here.
    /// </summary>
    private int[] _cantidadesAlteradas = new int[10];
    public MuestraContar _muestraContar;                                    //referencia al objeto que muestra la cantidad en caso de escena 1
    public MuestraResultado _muestraResultado;
    public Sprite transparente;
    public LayerMask _mascaraGlobos;
    public Sprite[] _formasGlobo;                                           //array con las distintas formas que pueden tomar los globos para camuflar la correcta
    public GameObject _prefabReloj;                                         //referencia al prefab del reloj
    public Animator _animReloj;                                             //referencia a la animacion del reloj
    public Animator _animMetronomo;                                         //referencia a la animacion del metronomo
    Animator _animActual;
    public ResultadoReloj[] _opciones;                                      //referencia a los scripts de cada globo
    int[] _cantidades;                                                      //array con las cantidades de posibles solucion de cada ronda
    public int _cantidad;                                                   //numero de globos sobre los que se pueden puntuar en una ronda (entre 3 y 6)
    /// <summary>
    /// The number of correct answers needed to finish a game. It also sizes _resultadosAnteriores.
    /// </summary>
    int _numeroEjercicios = 4;                                              //numero de rondas que forman un juego
    int _dificultad = 1;                                                    //nivel de dificultad inicial en cada partida
    /// <summary>
    /// Caps the number of balloons shown per round, whatever numeroElementos asks for, and sizes
    /// _cantidades.
    /// </summary>
    const int _numeroOperaciones = 4;                                       //numero de familias de ejercicios distintas 
    /// <summary>
    /// Values are passed as normalizedTime to Animator.Play, so a higher value starts the clock
    /// animation further along and leaves less time before it runs out.
    /// </summary>
    float[] _nivelesVelocidad;
    float _velocidadReloj = 1;
    int _operacionesVisibles = 6;
    #endregion

    #region operaciones
    string _resultado;                                                      //resultado correcto del ejercicio
    string[] _resultadosAnteriores;
    int _numeroEjercicio;
    #endregion



    //Musica y pausa
    GameManager _gm;
    MusicManager _mm;
    Animator _animPausa;
    public bool Pausando;
    string _escena = "Menu";


    /// <summary>
    /// Assigned in Awake so that ResultadoReloj and SkipTutorialReloj can find the manager from
    /// their own Start or button handlers.
    /// </summary>
    private static RelojManager s_manager = null;
    public static RelojManager Instance
    {
        get { return s_manager; }
    }
    protected override void Awake()
    {

        base.Awake();

        s_manager = this;
        Analitica("Entra");

        _animator = GetComponent<Animator>();
    }


    void Start()
    {

        // Without a GameManager (for example when this scene is opened directly), the code loads
        // the "company" scene instead of setting up the game.
        if (GameManager.Instance)
        {
            _gm = GameManager.Instance;
            _mm = MusicManager.Instance;

            _nivel = _gm.Nivel;
            _escenario = _gm.Escenario;

            _cantidades = new int[_numeroOperaciones];
            _resultadosAnteriores = new string[_numeroEjercicios];

            // Restores the difficulty saved for this game, scenario and level, so adaptive
            // difficulty carries over between sessions.
            _dificultad = DatosJuego.GetDificultad("reloj", _escenario, _nivel);


            #region Nuevos niveles
            _nivelesVelocidad = new float[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f };
            #endregion

            #region Asignaciones de referencias
            Operacion = GameObject.Find("OperacionText").GetComponent<EasyFontTextMesh>();
            _operacionCentro = GameObject.Find("centro").GetComponent<SpriteRenderer>();
            _operacionDerecha = GameObject.Find("ladoder").GetComponent<SpriteRenderer>();
            _operacionIzquierda = GameObject.Find("ladoizq").GetComponent<SpriteRenderer>();
            _circuloColor = GameObject.Find("IndicadorColor").GetComponent<SpriteRenderer>();
            #endregion

            _animator = GetComponent<Animator>();

            _tiempoInicial = Time.time;

            // Level 0 sets the SinVidas flag on the lives system.
            if (_nivel == 0) Vidas.Instance.SinVidas = true;
            #region Preparar escena
            // Scenario 0 shows the clock object and background and uses the parametrosA table. Any
            // other scenario uses the metronome and parametrosB. Both tables are indexed by level.
            if (_escenario == 0)
            {
                _animActual = _animReloj;

                relojes[0].SetActive(true);
                relojes[1].SetActive(false);
                fondos[0].SetActive(true);
                fondos[1].SetActive(false);
                parametros = parametrosA[_nivel];
            }
            else
            {
                _animActual = _animMetronomo;

                relojes[0].SetActive(false);
                relojes[1].SetActive(true);
                fondos[0].SetActive(false);
                fondos[1].SetActive(true);
                parametros = parametrosB[_nivel];
            }
            #endregion
        }
        else
        {
            SceneManager.LoadScene("company");
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (!_estadoPausa)
        {
            // When the mouse is pressed in a frame, touches are skipped for that frame. Only
            // colliders on the _mascaraGlobos layer can be hit.
            if (Input.GetMouseButtonDown(0))
            {
                Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), _mascaraGlobos);
                if (col)
                {
                    col.GetComponent<ResultadoReloj>().Pulsado();
                }
            }
            else
            {
                foreach (Touch toque in Input.touches)
                {
                    Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(toque.position), _mascaraGlobos);
                    if (col)
                    {
                        col.GetComponent<ResultadoReloj>().Pulsado();
                    }
                }
            }
        }
    }

    public void PlayWhoses()
    {
        if (_mm)
        {
            _mm.PlayWhose();
        }

    }

    //Sale cuando termina el tutorial
    public void ComprobarTutorial()
    {

        SaltarTutorial();
    }

    public override void SaltarTutorial()
    {

        // Jumps the tutorial animation almost to its end: normalized time 0.9 for counting and
        // 0.89 for operations.
        if (parametros.tipoOperacion == AjusteParametrosSO.TipoOperacion.conteo)
        {
            _animator.Play("GlobosTutorialConteo", -1, 0.9f);
        }
        else
        {
            _animator.Play("GlobosTutorialCuentas", -1, 0.89f);
        }
    }

    public void PlaySilbato()
    {
        _mm.PlaySilbato();
        _mm.PlayPuzzle();
    }
    public void PreparacionEscena()
    {
        _jugando = true;

        _operacionCentro.enabled = true;
        _operacionDerecha.enabled = true;
        _operacionIzquierda.enabled = true;
        _circuloColor.enabled = false;

        NuevoEjercicio();
    }

    public void NuevoEjercicio()
    {
        // Clamps the difficulty because every parameter array has exactly six slots.
        if (_dificultad < 0) _dificultad = 0;
        else if (_dificultad > 5) _dificultad = 5;

        _velocidadReloj = _nivelesVelocidad[parametros.velocidad[_dificultad]];
       _animActual.Play("RelojJuegoMovimiento", -1, _velocidadReloj);
        _operacionesVisibles = Mathf.Min(parametros.numeroElementos[_dificultad], _numeroOperaciones);

        // inicializo el array con la cantidad de resultados necesarios para el juego
        string[] opciones = new string[_operacionesVisibles];
        for (int i = 0; i < opciones.Length; i++)
        {
            opciones[i] = "";
        }

        bool repetir = true;
        string ope = "";
        // Redraws the exercise until it passes the repetition check. Nothing limits the number of
        // attempts, so the ranges must allow a value that differs from earlier rounds.
        while (repetir)
        {
            repetir = false;

            //numero de elementos aleatorio entre los minimos y maximos deseados
            if (parametros.tipoOperacion == AjusteParametrosSO.TipoOperacion.conteo)
            {
                int numElementos = UnityEngine.Random.Range(parametros.operando1Min[_dificultad], parametros.operando1Max[_dificultad] + 1);

                _resultado = numElementos.ToString();
                ope = _resultado;
                // Counting only compares with the immediately previous round's value.
                if (_numeroEjercicio > 0 && _resultado == _resultadosAnteriores[_numeroEjercicio - 1])
                {
                    repetir = true;
                }
                else
                {
                    // modifico la imagen que va dentro del reloj
                    _muestraContar.NumeroElementos = numElementos;

                    // Crea los distintos resultados erroneos 
                    int[] posiciones = Sorteos.SorteoPosiciones(_operacionesVisibles);
                    int[] offsets = { 0, 1, 2, 10, 4, 5 };      //desfase para propagar los falsos resultados 
                    int modificador = 0;
                    for (int j = 0; j < _operacionesVisibles; j++)
                    {
                        int op = offsets[j];
                        // Offset 0 places the correct answer. Otherwise the sign is random, but
                        // the offset is added when the answer is at most the offset. For example,
                        // with 3 elements, offset 1 gives 2 or 4, and offset 10 gives 13, so
                        // distractors stay positive.
                        modificador = numElementos <= op || UnityEngine.Random.value > 0.5f ? op : -op;
                        opciones[posiciones[j]] = (numElementos + modificador).ToString();
                    }

                    if (_operacionesVisibles > 3)
                    {
                        // With four visible options, the slot chosen at j = 3 is overwritten by
                        // the answer plus 9, 10 or 11. Integer Random.Range(9, 12) excludes 12.
                        opciones[posiciones[3]] = (numElementos + UnityEngine.Random.Range(9, 12)).ToString();
                    }
                }
            }
            else
            {
                int resultado;
                // Arguments are limitar false and signoIgual false, and espacios defaults to true,
                // so the text is like "2 + 1" without " =".
                parametros.SortearOperacion(_dificultad, out resultado, out ope, false, false);

                _resultado = resultado.ToString();

                // This compares the expression text stored in earlier rounds rather than the
                // numeric result, so the same answer from a different expression is accepted.
                for (int i = 0; i < _numeroEjercicio; i++)      //si el resultado es uno de los anteriores repito
                {
                    if (_resultadosAnteriores[i] == ope)
                    {
                        repetir = true;
                        break;
                    }
                }
                if (!repetir)       //si no genero las opciones incorrectas
                {
                    int[] posiciones = Sorteos.SorteoPosiciones(_operacionesVisibles);
                    // Only the first _operacionesVisibles offsets are used, at most four, which
                    // gives the answer and then ±1, ±10 and ±5. Those four values are all
                    // different.
                    int[] offsets = { 0, 1, 10, 5, 11, 2 };   //desfase para propagar los falsos resultados
                    int modificador = 0;
                    for (int j = 0; j < _operacionesVisibles; j++)
                    {
                        int op = offsets[j];
                        modificador = resultado <= op || UnityEngine.Random.value > 0.5f ? op : -op;
                        opciones[posiciones[j]] = (resultado + modificador).ToString();
                    }

                }
            }
        }

        // actualizo en pantalla
        if (parametros.tipoOperacion == AjusteParametrosSO.TipoOperacion.conteo)
        {
            // Counting shows no expression text. The quantity appears through _muestraContar
            // instead.
            Operacion.Text = "";
        }
        else
        {
            Operacion.Text = ope;
        }

        // _numeroEjercicio advances only on a correct answer, so after a miss the next round
        // overwrites this same slot.
        _resultadosAnteriores[_numeroEjercicio] = ope;

        // generacion de los distintos controladores de sprite
        for (int i = 0; i < _operacionesVisibles; i++)
        {
            Vector3 posAsignada = _posicionesResultados[i].position;
            // Each balloon gets a sorting order four apart, and ResetearGlobo draws its text at
            // that order plus 3.
            _opciones[i].ResetearGlobo(opciones[i], posAsignada, 100 + i * 4);
        }

        _animator.SetTrigger("EntradaIndicador");
    }

    public void TimeoutReloj()
    {
        // The correct text with pulsado false makes Comprobar return false, so a timeout always
        // counts as a miss.
        Seleccionado(false, _resultado);
    }

    /// <summary>
    /// Cuando se pulsa un boton correcto, se realiza comprobacion para mostrar los estados correctos e incorrectos
    /// de los elementos de la escena
    /// </summary>
    public void MatarBotones(bool matarBueno = true)
    {
        if (_opciones != null)
        {
            for (int i = 0; i < _opciones.Length; i++)
            {
                // With matarBueno false, only balloons that do not show the correct text are
                // popped. The correct balloon is frozen so it stays on screen. With true, every
                // balloon is popped. Either way feedback is false, so Seleccionado is not called
                // again.
                if (matarBueno || !Comprobar(true, _opciones[i]._texto))
                {
                    if (_opciones[i] != null) _opciones[i].SeleccionarBoton(false, false);
                }
                else
                {
                    _opciones[i].Congelar();
                }
            }
        }
    }

    bool Comprobar(bool pulsado, string textoGlobo)
    {
        bool acierto = textoGlobo == _resultado;
        // An unpressed option inverts the result: it counts as a success only when its text is not
        // the answer.
        if (!pulsado) acierto = !acierto;

        return acierto;
    }

    /// <summary>
    /// Al pulsar el boton correcto se incrementa en uno la variable pulsados y se comprueba que sea menor
    /// que el maximo numero de pulsaciones permitido
    /// al pulsar el boton erroneo, se pierde una vida, pero sigue el juego
    /// </summary>
    public bool Seleccionado(bool pulsado, string textoOpcion)
    {
        bool acierto = Comprobar(pulsado, textoOpcion);
        if (pulsado)
        {
            // Stops the clock animation when a balloon is tapped. A timeout leaves the animation
            // state as it is.
            _animActual.Play("RelojJuegoParado");
        }
        if (acierto)
        {
            // The adjustment from the GameManager is added and capped at 5, then saved immediately
            // for this scenario and level.
            _dificultad = Mathf.Min(5, _dificultad + _gm.AjusteNivel(true));
            DatosJuego.SetDificultad("reloj", _escenario, _nivel, _dificultad);
            _numeroEjercicio++;

            StartCoroutine(MostrarResultadoCorrecto(true));
        }
        else
        {
            // Floors the difficulty at 0 and costs one life. The round count does not advance, so
            // the game still needs the full number of correct answers.
            _dificultad = Mathf.Max(0, _dificultad + _gm.AjusteNivel(false));
            DatosJuego.SetDificultad("reloj", _escenario, _nivel, _dificultad);

            Vidas.Instance.QuitarVida();
            StartCoroutine(MostrarResultadoCorrecto(false));
        }
        return acierto;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while the game is paused (timeScale 0) this sequence
    /// stops between steps.
    /// </summary>
    IEnumerator MostrarResultadoCorrecto(bool correcto)
    {
        MatarBotones(false);
        yield return new WaitForSeconds(0.5f);
        _muestraResultado.Mostrar(_resultado, correcto);

        yield return new WaitForSeconds(1.5f);
        _muestraResultado.Ocultar();

        _animator.SetTrigger("SalidaIndicador");
        MatarBotones(true);


        // Lives are checked first, so losing the last life ends the game even on the final round.
        if (Vidas.Instance.VidasRestantes == 0) PartidaPerdida();
        else if (_numeroEjercicio < _numeroEjercicios)
        {
            yield return new WaitForSeconds(3.0f);
            NuevoEjercicio();
        }
        else
        {
            yield return new WaitForSeconds(0.7f);
            _mm.PlayAlegria();
            yield return new WaitForSeconds(0.3f);
            PartidaTerminada();
        }
    }

    public void PartidaPerdida()
    {
        // Elapsed seconds since Start, rounded down, sent with the loss analytics event.
        int tiempo = Mathf.FloorToInt(Time.time - _tiempoInicial);
        Analitica("Pierde", tiempo, 0);

        _jugando = false;
        MatarBotones();
        _animator.SetBool("Terminado", true);
        _animator.SetTrigger("PartidaPerdida");
        _mm.PlayDerrota();
    }


    public void PartidaTerminada()
    {
        base.PartidaTerminada();
        _jugando = false;

        _mm.PlayVictory();
        _animator.SetTrigger("BienTotal");

        float tiempo = Time.time - _tiempoInicial;
        // For example, 125.4 seconds gives minutes 2 and seconds 5, shown as "05".
        float minutos = Mathf.FloorToInt(tiempo / 60);
        GameObject.Find("Minutos").GetComponent<EasyFontTextMesh>().Text = minutos.ToString();
        float segundos = Mathf.FloorToInt(tiempo - minutos * 60);
        GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text = segundos.ToString().PadLeft(2, '0');

        // For example, 3 remaining lives on level 1 give 3*2 + 1*2 = 8 stars.
        int estrellas = Vidas.Instance.VidasRestantes * 2 + _nivel * 2;
        Analitica("Gana", Mathf.FloorToInt(tiempo), estrellas);
        GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text = estrellas.ToString();
        _gm.Estrellas += estrellas;
        _gm.OrigenDeEstrellas = 2;
    }


    public override void IrAMenu(string escena)
    {
        _escena = escena;
        MatarBotones();
        _animator.SetTrigger("IrAEscena");
        // The scene loads one second later so the exit animation can play. Invoke uses scaled
        // time.
        Invoke("_cargarMenu", 1f);
    }

    void _cargarMenu()
    {
        SceneManager.LoadScene(_escena);
    }

    #region gestion pausa y musica
    public override void SetPausa(bool _pausado = true)
    {
        // Pausando blocks new requests while the pause window is opening. Nothing happens unless a
        // game is in progress.
        if (!Pausando && _jugando)
        {
            if (_pausado)
            {
                if (_estadoPausa == false)
                {
                    Pausando = true;
                    _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                    _animPausa.SetBool("Pausa", _pausado);
                    _estadoPausa = true;
                    _mm.Pausa(true);
                    // timeScale is set to 0 only after 0.4 seconds so the pause window animation
                    // can play first. Resuming restores timeScale right away.
                    Invoke("_pausarFin", 0.4f);
                }
            }
            else
            {
                _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                _animPausa.SetBool("Pausa", _pausado);
                Time.timeScale = 1;
                _mm.Pausa(false);
                _estadoPausa = false;
            }
        }
    }

    void _pausarFin()
    {
        Time.timeScale = 0f;
        Pausando = false;
    }

    public void Final()
    {
        LevelManager.Instance.IrAMenu("Menu");
        // Shows an interstitial ad while the one-second transition to the menu runs.
        AdManager.Instance.ShowInterstitial();
    }
    #endregion
}

/// <summary>
/// Cada ResultadoReloj representa un globo de la escena, se encarga de realizar el cambio de sprite y controlar el
/// numero que se muestra por pantalla
/// </summary>
public class ResultadoReloj : MonoBehaviour
{
    /// <summary>
    /// Set in Start from the singleton, so RelojManager's Awake must run before this Start.
    /// </summary>
    RelojManager _relojManager;
    public string _texto;
    EstadoBotonReloj _estado;
    public EasyFontTextMesh textoGlobo;
    public ParticleSystem explosionGlobo;
    public Animator feedbackPositivo;
    public Animator feedbackNegativo;
    SpriteRenderer[] _sr;
    Collider2D _col;
    Vector3 _pos;

    MusicManager _mm;

    /// <summary>
    /// Every state except oculto keeps the renderers and collider enabled, so a frozen balloon
    /// stays visible and can still be tapped.
    /// </summary>
    EstadoBotonReloj Estado
    {
        get { return _estado; }

        set
        {
            _estado = value;
            bool visible = (_estado != EstadoBotonReloj.oculto);
            if (_sr != null && _col != null)
            {
                foreach (SpriteRenderer sr in _sr) sr.enabled = visible;
                _col.enabled = visible;
            }
        }
    }

    void Start()
    {
        _relojManager = RelojManager.Instance;
        explosionGlobo.GetComponent<Renderer>().sortingLayerName = "FX";

        // The music manager is looked up only when a GameManager exists. Without one, _mm stays
        // null.
        if (GameObject.Find("GameManager"))
        {
            _mm = GameObject.Find("MusicManager").GetComponent<MusicManager>();
        }
    }

    void Awake()
    {
        // Cached in Awake so the Estado setter can use them the first time ResetearGlobo runs.
        _sr = GetComponentsInChildren<SpriteRenderer>();
        _col = GetComponent<Collider2D>();
    }

    /// <summary>
    /// Genera el globo con los valores necesarios en la posicion indicada
    /// </summary>
    /// <param name="posInicial">Nueva posicion a asignar</param>
    public void ResetearGlobo(string texto, Vector3 posInicial, int sortValue)
    {
        transform.position = posInicial;
        _texto = texto;
        textoGlobo.Text = texto;
        textoGlobo.enabled = true;
        textoGlobo.SortingLayerOrder = sortValue + 3;

        Estado = EstadoBotonReloj.visible;
    }

    public void Pulsado()
    {
        SeleccionarBoton();
    }

    public void Congelar()
    {
        if (Estado == EstadoBotonReloj.visible) Estado = EstadoBotonReloj.congelado;
    }
    /// <summary>
    /// Desde aqui se llama al check de acierto o fallo y se genera la explosion del globo
    /// </summary>
    public void SeleccionarBoton(bool pulsado = true, bool feedback = true)
    {
        // A balloon pops only once per reset. Later calls while it is hidden do nothing.
        if (Estado != EstadoBotonReloj.oculto)
        {
            if (Estado == EstadoBotonReloj.congelado)
            {
                // Popping a frozen balloon gives no feedback and does not call Seleccionado, so it
                // cannot score again.
                feedback = false;
            }
            textoGlobo.Text = "";
            Estado = EstadoBotonReloj.oculto;
            _mm.PlayPompa();
            explosionGlobo.Play();

            if (feedback)
            {
                if (_relojManager.Seleccionado(pulsado, _texto))
                {
                    // Positive feedback plays only for a real tap. Negative feedback plays for any
                    // miss, including a timeout.
                    if (pulsado) feedbackPositivo.SetTrigger("Pop");

                    if (pulsado) _mm.PlayAcierto();
                }
                else
                {
                    feedbackNegativo.SetTrigger("Pop");
                    _mm.PlayError();
                }
            }
        }
    }

    enum EstadoBotonReloj
    {
        oculto, congelado, visible
    }
}

public class SkipTutorialReloj : BotonGenerico
{
    /// <summary>
    /// Returns false when no RelojManager is active, so the press is not treated as handled.
    /// </summary>
    protected override bool ProcesarPulsacion()
    {

        if (RelojManager.Instance != null)
        {

            RelojManager.Instance.SaltarTutorial();
            return true;

        }

        return false;
    }
}
