/*
 * Runs the balloon minigame: a parameter set chosen from scenario, level and age drives a question
 * (a colour, a count or an arithmetic operation), and six pooled balloons are labelled with the
 * right answer and nearby distractors. Clicks and touches on the balloon layer go to
 * GloboDidactico, and Pinchado judges each outcome, adjusting the saved difficulty and lives and
 * starting MostrarResultadoCorrecto. That coroutine pops balloons, shows the answer, then starts
 * the next exercise, loses the game or wins it after four correct answers. Start must set
 * parametros and the arrays first, and PreparacionEscena must build the pool before NuevoEjercicio
 * runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GlobosManager : LevelManager {
    public AjusteParametrosSO[] parametrosA;
    public AjusteParametrosSO[] parametrosB;
    public AjusteParametrosSO[] parametrosC;
    int[] _cantidadesAlteradas = new int[10];
    Vector3 PosicionAAsignar;
    int escalax;
    int escalay;
    /// <summary>
    /// Correct answers needed to win; it also sizes _resultadosAnteriores.
    /// </summary>
    int _numeroEjercicios = 4;
    Rigidbody2D _rigidbody;
    Rigidbody2D _rigidbody2;

    EasyFontTextMesh Operacion;
    SpriteRenderer _operacionCentro;
    SpriteRenderer _operacionDerecha;
    SpriteRenderer _operacionIzquierda;
    SpriteRenderer _circuloColor;

    public MuestraContar _muestraContar;
    public MuestraResultado _muestraResultado;

    public Sprite transparente;
    public LayerMask _mascaraGlobos;

    public Sprite[] _formasGlobo;
    public GameObject _prefabGlobo;

    public Sprite[] Fondos;
    SpriteRenderer _srCielo;
    /// <summary>
    /// Pool created once in PreparacionEscena and relabelled by every exercise.
    /// </summary>
    GloboDidactico[] _globos;
    int[] _cantidades;

    public int _cantidad;
    /// <summary>
    /// Difficulty index 0–5 into the per-difficulty arrays of parametros; read from and written
    /// back to DatosJuego.
    /// </summary>
    int _dificultad = 1;
    float _velocidadGlobos = 1;
    int _globosVisibles = 6;
    Animator _animator;

    string SimboloOperacion;

    AjusteParametrosSO parametros;
    bool esColores;
    int _nivel;
    int _escenario;
    /// <summary>
    /// Size of the pool and of the label array, so _globosVisibles must not exceed it.
    /// </summary>
    const int _numeroGlobos = 6;


    /// <summary>
    /// Indexed by parametros.velocidad[_dificultad], so those values must lie in 0–5.
    /// </summary>
    float[] _nivelesVelocidad;

    string _resultado;
    /// <summary>
    /// Question texts used so far in this game, so repeats can be rejected.
    /// </summary>
    string[] _resultadosAnteriores;
    /// <summary>
    /// Correct answers so far; it is also the slot NuevoEjercicio writes into
    /// _resultadosAnteriores, and it advances only on a correct press.
    /// </summary>
    int _numeroEjercicio;


    GameManager _gm;
    MusicManager _mm;
    string _escena = "Menu";

    Animator _animPausa;
    /// <summary>
    /// True for the 0.4 s between opening the pause window and freezing time; SetPausa ignores
    /// calls meanwhile.
    /// </summary>
    public bool Pausando = false;

    public static GlobosManager Instance { get { return s_manager; } }
    static GlobosManager s_manager = null;

    protected override void Awake() {
        base.Awake();
        s_manager = this;

        Analitica("Entra", 0, 0);
        // The "Cielo" object must exist at Awake, because Start swaps its sprite.
        _srCielo = GameObject.Find("Cielo").GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
    }

    void Start() {

        // Without a GameManager the "company" scene is loaded instead, though the scene lookups
        // below still run this frame.
        if (GameManager.Instance) {
            _gm = GameManager.Instance;
            _mm = MusicManager.Instance;
            _nivel = _gm.Nivel;
            _escenario = _gm.Escenario;

            _cantidades = new int[_numeroGlobos];
            _resultadosAnteriores = new string[_numeroEjercicios];

            _dificultad = DatosJuego.GetDificultad("globos", _escenario, _nivel);
            _nivelesVelocidad = new float[] { .4f, .5f, .8f, 1, 1.2f, 1.6f };

            // Scenarios 0, 1 and 4 use parametrosA, B and C; age 7 always takes entry 3, any other
            // age uses the level as index.
            if (_gm.Escenario == 0) {
                if (_gm.Edad == 7) {
                    parametros = parametrosA[3];
                } else {
                    parametros = parametrosA[_gm.Nivel];
                }
            } else if (_gm.Escenario == 1) {
                if (_gm.Edad == 7) {
                    parametros = parametrosB[3];
                } else {
                    parametros = parametrosB[_gm.Nivel];
                }
            } else if (_gm.Escenario == 4) {
                if (_gm.Edad == 7) {
                    parametros = parametrosC[3];
                } else {
                    parametros = parametrosC[_gm.Nivel];
                }
            }

            // Colour mode changes the visible UI, how answers are compared and when failures start
            // the reveal.
            esColores = parametros.tipoOperacion == AjusteParametrosSO.TipoOperacion.colores;

        } else {
            UnityEngine.SceneManagement.SceneManager.LoadScene("company");
        }

        Operacion = GameObject.Find("OperacionTexto").GetComponent<EasyFontTextMesh>();
        _operacionCentro = GameObject.Find("centro").GetComponent<SpriteRenderer>();
        _operacionDerecha = GameObject.Find("ladoder").GetComponent<SpriteRenderer>();
        _operacionIzquierda = GameObject.Find("ladoizq").GetComponent<SpriteRenderer>();

        _circuloColor = GameObject.Find("IndicadorColor").GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
        _tiempoInicial = Time.time;

        // The clamp keeps high scenarios valid, e.g. scenario 4 with three backgrounds uses index
        // 2.
        _srCielo.sprite = Fondos[Mathf.Clamp(_escenario, 0, Fondos.Length - 1)];

        if (_nivel == 0) {
            //Oculta las vidas en modo practica
            Vidas.Instance.SinVidas = true;
        }
    }

    void Update()
    {
        if (!_estadoPausa) {
            // A mouse press is handled on its down frame; otherwise every current touch is tested
            // each frame, not only touches that just began.
            if (Input.GetMouseButtonDown(0)) {
                // Only colliders on _mascaraGlobos count, and the hit object must carry a
                // GloboDidactico.
                Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), _mascaraGlobos);
                if (col) {
                    col.GetComponent<GloboDidactico>().Pulsado();
                }
            } else {
                foreach (Touch touch in Input.touches) {
                    Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(touch.position), _mascaraGlobos);
                    if (col) {
                        col.GetComponent<GloboDidactico>().Pulsado();
                    }
                }


            }
        }
    }

    public void PlayWhoses() {
        if (_mm) {
            _mm.PlayWhose();
        }
    }


    //Abre el tutorial correspondiente en funcion de la tematica
    public void ComprobarTutorial() {
        // Animator values: 0 for colours, 1 for counting, 2 for any other operation type.
        if (esColores) {
            _animator.SetInteger("TipoTutorial", 0);
        } else if (parametros.tipoOperacion == AjusteParametrosSO.TipoOperacion.conteo) {
            _animator.SetInteger("TipoTutorial", 1);
        } else {
            _animator.SetInteger("TipoTutorial", 2);
        }
        _animator.SetTrigger("MostrarTutorial");
    }

    /// <summary>
    /// Se puede saltar a un punto donde se supone que ha terminado ya el tutorial.
    /// Es decir, o el animador está en el último frame o bien le falta poco para acabar, con un solo frame de diferencia
    /// </summary>
    public override void SaltarTutorial() {
        if (esColores) {
            // Layer -1 makes the animator play the state on the first layer that has it.
            _animator.Play("GlobosTutorialColores", -1, .88f);
        } else if (parametros.tipoOperacion == AjusteParametrosSO.TipoOperacion.conteo) {
            _animator.Play("GlobosTutorialConteo", -1, .9f);
        } else {
            _animator.Play("GlobosTutorialCuentas", -1, .89f);
        }
    }

    public void PlaySilbato() {
        _mm.PlaySilbato();
        _mm.PlayPuzzle();
    }

    public void PreparacionEscena() {
        // _jugando must be true for SetPausa to act.
        _jugando = true;
        // Colour mode hides the operation frame and shows the colour circle instead.
        _operacionCentro.enabled = !esColores;
        _operacionDerecha.enabled = !esColores;
        _operacionIzquierda.enabled = !esColores;
        _circuloColor.enabled = esColores;

        _globos = new GloboDidactico[_numeroGlobos];
        GameObject instanciado;
        // Balloons start 10 units below the origin and are only placed on screen by ResetearGlobo.
        for (int i = 0; i < _numeroGlobos; i++) {

            instanciado = Instantiate(_prefabGlobo);
            instanciado.transform.position = Vector3.down * 10;
            _globos[i] = instanciado.GetComponent<GloboDidactico>();

        }

        NuevoEjercicio();
    }


    /// <summary>
    /// Nuevo ejercicio lógico donde se resetean los globos y se genera una nueva operación
    /// </summary>
    public void NuevoEjercicio() {

        // Clamped because every parameter array is indexed by difficulty; e.g. velocidad[2] = 3
        // picks speed 1.
        _dificultad = Mathf.Clamp(_dificultad, 0, 5);
        _velocidadGlobos = _nivelesVelocidad[parametros.velocidad[_dificultad]];
        _globosVisibles = parametros.numeroElementos[_dificultad];

        // Labels past _globosVisibles, and all labels in colour mode, stay empty.
        string[] cantidadLeida = new string[_numeroGlobos];
        for (int i = 0; i < cantidadLeida.Length; i++) {
            cantidadLeida[i] = string.Empty;
        }

        // Draws until the question is not a repeat; after 100 tries the repeat checks are skipped,
        // so the loop always ends.
        bool recalcular = true;
        string textoOperacion = string.Empty;
        int _counter = 0;
        while (recalcular) {
            recalcular = false;
            if (esColores) {
                ColorJuego colorSorteado = _gm.ColorAlAzar();
                _resultado = colorSorteado.Nombre;
                textoOperacion = _resultado;
                _circuloColor.color = colorSorteado.Color;

                if (_counter < 100) {
                    // Colours reject any colour already used in earlier slots of this game.
                    for (int i = 0; i < _numeroEjercicio; i++) {
                        if (_resultadosAnteriores[i] == _resultado) {
                            recalcular = true;
                            break;
                        }
                    }
                }
            } else if (parametros.tipoOperacion == AjusteParametrosSO.TipoOperacion.conteo) {
                // Range's int upper bound is exclusive, so the +1 makes operando1Max reachable.
                int numeroElementos = UnityEngine.Random.Range(parametros.operando1Min[_dificultad], parametros.operando1Max[_dificultad] + 1);

                _resultado = numeroElementos.ToString();
                textoOperacion = _resultado;

                // Counting only rejects a repeat of the immediately previous number.
                if (_counter < 100 && _numeroEjercicio > 0 && _resultado == _resultadosAnteriores[_numeroEjercicio - 1]) {
                    recalcular = true;
                } else {
                    _muestraContar.NumeroElementos = numeroElementos;

                    // Offset i is written to slot posiciones[i], so the right answer lands in a
                    // shuffled position.
                    int[] posiciones = Sorteos.SorteoPosiciones(_globosVisibles);

                    // Offset 0 is the right answer; other offsets are added, or subtracted at
                    // random when that stays above zero, e.g. 3 with offset 4 always gives 7.
                    int[] desfases = new int[] { 0, 1, 2, 10, 4, 5 };
                    int modificador = 0;
                    for (int i = 0; i < _globosVisibles; i++) {

                        int desfase = desfases[i];

                        modificador = (numeroElementos <= desfase || Random.value > 0.5f) ? desfase : -desfase;
                        cantidadLeida[posiciones[i]] = (numeroElementos + modificador).ToString();
                    }

                    // With more than three balloons, the slot of offset 10 becomes n plus 9 to 11,
                    // e.g. 5 gives 14, 15 or 16.
                    if (_globosVisibles > 3) {
                        cantidadLeida[posiciones[3]] = (numeroElementos + UnityEngine.Random.Range(9, 12)).ToString();
                    }
                }
            } else {
                int operacionResuelta = 0;
                parametros.SortearOperacion(_dificultad, out operacionResuelta, out textoOperacion, false, false, true);

                _resultado = operacionResuelta.ToString();

                if (_counter < 100) {
                    for (int i = 0; i < _numeroEjercicio; i++) {
                        // The operation text is compared, not the result, so different operations
                        // with equal results are allowed.
                        if (_resultadosAnteriores[i] == textoOperacion) {
                            recalcular = true;
                            break;
                        }
                    }
                }

                if (!recalcular) {

                    int[] posiciones = Sorteos.SorteoPosiciones(_globosVisibles);

                    // Offsets are distinct and non-negative, so labels never repeat; e.g. result 8
                    // gives 8, 7 or 9, 18, 3 or 13, 19, 6 or 10.
                    int[] desfases = new int[] { 0, 1, 10, 5, 11, 2 };
                    int modificador = 0;
                    for (int i = 0; i < _globosVisibles; i++) {

                        int desfase = desfases[i];

                        modificador = (operacionResuelta <= desfase || Random.value > 0.5f) ? desfase : -desfase;
                        cantidadLeida[posiciones[i]] = (operacionResuelta + modificador).ToString();
                    }
                }
            }

            _counter++;
        }

        // Counting shows no text, because the MuestraContar items are the question.
        if (parametros.tipoOperacion == AjusteParametrosSO.TipoOperacion.conteo) {
            Operacion.Text = string.Empty;
        } else {
            Operacion.Text = textoOperacion;
            if (esColores) {
                Operacion.GetComponent<Localizator>().Localizar(textoOperacion);
            }
        }
        // Written after the loop; a failed exercise leaves _numeroEjercicio unchanged, so the next
        // one overwrites this slot.
        _resultadosAnteriores[_numeroEjercicio] = textoOperacion;

        bool recalculando = true;
        ColorJuego[] coloresGlobos = null;
        // In colour mode, redraws until one of the first _globosVisibles colours matches the
        // target.
        while (recalculando) {
            //En el caso de colores, el  color sorteado está entre los colores que aparecen en los globos
            coloresGlobos = _gm.SorteoColores();

            if (esColores) {
                for (int i = 0; i < _globosVisibles; i++) {
                    if (coloresGlobos[i].Nombre == _resultado) {
                        recalculando = false;
                        break;
                    }
                }
            } else {
                recalculando = false;
            }
        }

        for (int i = 0; i < _globosVisibles; i++) {

            // Balloons sit 2 units apart centred on x = 0 near y = -7 with ±1.5 jitter, e.g. six
            // at x = -5, -3, -1, 1, 3, 5.
            Vector3 posInicial = new Vector3((1 - _globosVisibles) + (i * 2), -7f + Random.Range(-1.5f, 1.5f), 0);
            // Only visible balloons are reset, each with one of the first two shapes.
            _globos[i].ResetearGlobo(coloresGlobos[i], cantidadLeida[i], _formasGlobo[Random.Range(0, 2)], _velocidadGlobos, .55f, posInicial, 100 + i * 4);

        }

        _animator.SetTrigger("EntradaIndicador");

    }

    /// <summary>
    /// Explota todos los globos. Si es false explota solo los fallidos, sino *todos*
    /// </summary>
    /// <param name="explotarBueno"></param>
    public void ExplotarGlobos(bool explotarBueno = true) {

        // Still null before PreparacionEscena, e.g. when leaving during the tutorial.
        if (_globos != null) {
            for (int i = 0; i < _globos.Length; i++) {
                // With false, balloons not holding the answer are popped and the right one is
                // frozen on show.
                if (explotarBueno || !Comprobar(true, _globos[i]._texto, _globos[i]._color)) {
                    if (_globos[i] != null)
                    _globos[i].PincharGlobo(false, false);
                } else {
                    _globos[i].Congelar();
                }

            }
        }

    }

    /// <summary>
    /// Comprobamos si el resultado que devolvemos es acertado
    /// </summary>
    /// <param name="pulsado"></param>
    /// <param name="textoGlobo"></param>
    /// <param name="colorGlobo"></param>
    /// <returns></returns>
    bool Comprobar(bool pulsado, string textoGlobo, string colorGlobo) {
        bool resultadoDevuelto = false;

        if (!esColores) {
            resultadoDevuelto = textoGlobo == _resultado;
        } else {
            resultadoDevuelto = colorGlobo == _resultado;

        }

        // For a non-press event the outcome is inverted: a wrong balloon gives true, the right one
        // false.
        if (!pulsado) {
            resultadoDevuelto = !resultadoDevuelto;
        }

        return resultadoDevuelto;
    }


    //Cuando pulsamos en un globo, la gestión de los aciertos y fallos se hace desde aquí
    public bool Pinchado(bool pulsado, string textoGlobo, string colorGlobo) {
        bool resultadoCorrecto = Comprobar(pulsado, textoGlobo, colorGlobo);

        // A correct press raises difficulty by AjusteNivel(true), capped at 5, saves it and counts
        // the exercise.
        if (resultadoCorrecto && pulsado) {
            _dificultad = Mathf.Min(5, _dificultad + _gm.AjusteNivel(true));
            DatosJuego.SetDificultad("globos", _escenario, _nivel, _dificultad);
            _numeroEjercicio++;
            StartCoroutine(MostrarResultadoCorrecto(true));
        } else if (!resultadoCorrecto) {
            _dificultad = Mathf.Max(0, _dificultad + _gm.AjusteNivel(false));
            DatosJuego.SetDificultad("globos", _escenario, _nivel, _dificultad);

            Vidas.Instance.QuitarVida();
            // In colour mode a wrong press costs a life but leaves the exercise running; only
            // other failures start the reveal.
            if (!esColores || !pulsado) {
                //En caso de tematica colores, se informa de los fallos al pulsar, no al explotar
                StartCoroutine(MostrarResultadoCorrecto(false));
            }
        }

        return resultadoCorrecto;
    }


    //Muestra la operación con el resultado
    IEnumerator MostrarResultadoCorrecto(bool correcto) {
        //Reventamos los globos precedentes
        ExplotarGlobos(false);
        // Half a second after popping the wrong balloons before the answer appears.
        yield return new WaitForSeconds(.5f);

        // @HARDCODE: en los colores no se muestra las operaciones resultado
        if (!esColores) {
            // The tick shows only on a correct answer; the result stays up for 1.5 s.
            _muestraResultado.Mostrar(_resultado, correcto);

            yield return new WaitForSeconds(1.5f);
            _muestraResultado.Ocultar();
        }

        _animator.SetTrigger("SalidaIndicador");

        ExplotarGlobos(true);

        // Lives are checked first, so a last lost life ends the game even with exercises
        // remaining.
        if (Vidas.Instance.VidasRestantes == 0) {
            PartidaPerdida();
        } else if (_numeroEjercicio < _numeroEjercicios) {
            yield return new WaitForSeconds(3);
            NuevoEjercicio();
        } else {
            yield return new WaitForSeconds(.7f);
            _mm.PlayAlegria();
            yield return new WaitForSeconds(.3f);
            PartidaTerminada();
        }


    }

    public void PartidaPerdida() {
        // Whole seconds since start, for analytics.
        int tiempo = Mathf.FloorToInt(Time.time - _tiempoInicial);
        Analitica("Pierde", tiempo, 0);

        _jugando = false;
        ExplotarGlobos();
        _animator.SetBool("Terminado", true);
        _animator.SetTrigger("PartidaPerdida");
        _mm.PlayDerrota();
    }

    public override void PartidaTerminada() {
        base.PartidaTerminada();

        _jugando = false;
        _mm.PlayVictory();
        _animator.SetTrigger("BienTotal");

        float tiempoTodo = Time.time - _tiempoInicial;
        // e.g. 125.4 s gives minutes 2 and seconds "05".
        float minutos = Mathf.FloorToInt(tiempoTodo / 60);
        GameObject.Find("Minutos").GetComponent<EasyFontTextMesh>().Text = "" + minutos;
        float segundos = Mathf.FloorToInt(tiempoTodo - (minutos * 60));
        GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text = segundos.ToString().PadLeft(2, '0');

        // Two stars per remaining life plus two per level; in practice mode lives never drop, so
        // level 0 gives 6.
        int estrellasAGenerar = Vidas.Instance.VidasRestantes * 2 + _nivel * 2;
        Analitica("Gana", Mathf.FloorToInt(tiempoTodo), estrellasAGenerar);

        GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text = estrellasAGenerar.ToString();
        _gm.Estrellas += estrellasAGenerar;
        _gm.OrigenDeEstrellas = 2;
        

    }

    public override void IrAMenu(string escena) {
        _escena = escena;
        ExplotarGlobos(true);
        _animator.SetTrigger("IrAEscena");
        // Loaded by name through Invoke after one second, so _cargarMenu must keep its name.
        Invoke("_cargarMenu", 1);
    }

    void _cargarMenu() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(_escena);
    }


    public override void SetPausa(bool _pausado = true) {
        // Ignored while a pause is being applied or outside active play.
        if (!Pausando && _jugando) {
            if (_pausado) {
                if (!_estadoPausa) {
                    Pausando = true;
                    _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                    _animPausa.SetBool("Pausa", _pausado);
                    _estadoPausa = true;
                    _mm.Pausa(true);
                    // Time freezes 0.4 s later in _pausarFin; until then Pausando blocks further
                    // calls.
                    Invoke("_pausarFin", .4f);
                }

            } else {
                _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                _animPausa.SetBool("Pausa", _pausado);
                // Resuming restores time scale immediately, with no delay.
                Time.timeScale = 1;
                _mm.Pausa(false);
                _estadoPausa = false;
            }
        }
    }

    void _pausarFin() {
        Time.timeScale = 0;
        Pausando = false;
    }

    public void Final() {
        LevelManager.Instance.IrAMenu("Menu");
        AdManager.Instance.ShowInterstitial();
    }

}
