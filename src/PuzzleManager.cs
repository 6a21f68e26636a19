/*
 * Runs a drag-and-drop puzzle in which pieces snap onto targets. Awake registers the instance and
 * loads the "company" scene when no GameManager exists. Start picks the sprite set from Escenario
 * and the snap tolerance from Nivel, then randomly assigns sprites and start positions to each
 * ElementoPuzzle. Update drags an ArrastreForma with one touch or the mouse and snaps pieces near
 * their target. Once PiezasColocadas exceeds 4 it calls PartidaTerminada, which shows the time and
 * stars and adds the stars to GameManager. TraerAlFrente, SetPausa and IrAMenu handle draw order,
 * a two-step pause and leaving the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PuzzleManager : LevelManager {

	public int PiezasColocadas;
    public float[] AyudaPrecisionNivel;
    private float PrecisionSeleccionada;

    public int formaseleccionada, colorseleccionado;
    public ElementoPuzzle[] ElementosPuzzle;
    private string _escena;

    private static PuzzleManager s_PuzzleManager = null;
	private GameObject Puzzle1Fijo;
	private SpriteRenderer _srPuzzle1Fijo;
	/// <summary>
	/// Each set holds 8 slots; Start copies entries 0–6 of one set into _SpriteElementos and
	/// _nombreElementos.
	/// </summary>
	public Color[] _colores = new Color[8];
	public Sprite[] _animales = new Sprite[8];
	public string[] _nombreAnimales = new string[8];
	public Sprite[] _animales2 = new Sprite[8];
	public string[] _nombreAnimales2 = new string[8];
	public Sprite[] _formas = new Sprite[8];
	public string[] _nombresFormas = new string[8];
	public Sprite[] _transporte = new Sprite[8];
	public string[] _nombreTransporte = new string[8];
	public Sprite[] _frutas = new Sprite[8];
	public string[] _nombreFrutas = new string[8];

	private Sprite SpriteAAsignar;
	private Color ColorAAsignar;
	private Vector3 PosicionAAsignar;
	private string NombreAAsignar;

	public Sprite[] _SpriteElementos = new Sprite[8];
	public string[] _nombreElementos = new string[8];

	Vector3[] PuzzlePosicion = new Vector3[5];
	private Animator _anim;
	private int _dificultadPuzzle, _tipoPuzzle;
    public int _escenario, _nivel;
    public Color _blanco, _negro;
	public Localizator Titulo;
	public string TituloForma;

	private GameManager _gm;
	private MusicManager _mm;

	private bool _resuelto;

	/// <summary>
	/// Mouse drags reuse id 0 in _dedoActual, and -1 means nothing is being dragged.
	/// </summary>
	private const int _dedoRaton = 0;
	private int _dedoActual = -1;
	private ArrastreForma _formaArrastrada;
	public LayerMask _mascaraTiles;

	private Animator _animPausa;
    public int _vidas = 3;
    public bool Pausando;

    public static PuzzleManager Instance
    {
        get {
            return s_PuzzleManager;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        Analitica("Entra", 0, 0);
        s_PuzzleManager = this;
        _gm = GameManager.Instance;
        _mm = MusicManager.Instance;

        if (_gm == null)
        {
            SceneManager.LoadScene("company");
        }
    }
    void Start () {
		_nivel = _gm.Nivel;
		_escenario = _gm.Escenario;

		// Nivel 0, 1 or 2 maps to the same difficulty, and any other value keeps 0.
		// AyudaPrecisionNivel must hold an entry for that index.
		if (_nivel == 0) {
			_dificultadPuzzle = 0;
		} else if (_nivel == 1)
        {
			_dificultadPuzzle = 1;
		} else if (_nivel == 2) {
			_dificultadPuzzle = 2;
        }

        _tiempoInicial = Time.time;

		// Escenario 0, 1 and 2 choose their own sets; every other value, including -1, uses the
		// shapes.
		for(int i=0;i<7;i++){
			if (_escenario == 0) {
				_SpriteElementos [i] = _animales2 [i];
				_nombreElementos [i] = _nombreAnimales2 [i];
			} else if (_escenario == 1) {
				_SpriteElementos [i] = _transporte [i];
				_nombreElementos [i] = _nombreTransporte [i];
			} else if (_escenario == 2){
				_SpriteElementos [i] = _frutas [i];
				_nombreElementos [i] = _nombreFrutas [i];
			} else {
				_SpriteElementos [i] = _formas [i];
				_nombreElementos [i] = _nombresFormas [i];
			}
		}


		PrecisionSeleccionada = AyudaPrecisionNivel[_dificultadPuzzle];


		_anim = GetComponent<Animator>();
        _srPuzzle1Fijo = GameObject.Find("Puzzle1Fijo").GetComponent<SpriteRenderer>();

		// Records the scene positions of the pieces before they are shuffled. PuzzlePosicion has
		// five slots, so ElementosPuzzle can hold at most five.
		for(int i=0;i<ElementosPuzzle.Length;i++){
			PuzzlePosicion [i] = ElementosPuzzle [i].Puzzle.transform.position;
		}

        // sorteo de sprites y posiciones sin repetir y asignación a cada pieza
        int[] valorAnimalSprite = new int[5];
		int[] valorFormaSprite = new int[5];
		int[] valorPosicion = new int[5];

		// Picks are kept as dash-separated text such as "-3-5-", and a value is redrawn while its
		// "-n-" token is already present. This gives draws without repeats.
		string indicativoAnimalesElegidos = "-";
		string indicativoSpritesElegidos = "-";
		string indicativoPosSpriteElegidos = "-";


		// The loop starts at 1, so valorAnimalSprite[0] stays 0. The first piece always gets entry
		// 0 of the set, and the other four get distinct entries from 1–6.
		for (int i = 1; i < 5; i++) {
			int _valorAuxiliar = Random.Range (1, 7);
			while ((indicativoAnimalesElegidos.Contains ("-" + _valorAuxiliar.ToString () + "-")) && (indicativoAnimalesElegidos != "")) {
				_valorAuxiliar = Random.Range (1, 7);

			}
			indicativoAnimalesElegidos = indicativoAnimalesElegidos + _valorAuxiliar.ToString() + "-";
			valorAnimalSprite [i] = _valorAuxiliar;

		}
		for (int i = 1; i < 5; i++) {
			int _valorAuxiliar = Random.Range (1, 8);
			while ((indicativoSpritesElegidos.Contains ("-" + _valorAuxiliar.ToString () + "-")) && (indicativoSpritesElegidos != "")) {
				_valorAuxiliar = Random.Range (1, 8);

			}
			indicativoSpritesElegidos = indicativoSpritesElegidos + _valorAuxiliar.ToString() + "-";
			valorFormaSprite [i] = _valorAuxiliar;

		}
		// Fills all five slots with a permutation of positions 0–4.
		for (int i = 0; i < 5; i++) {
			int _valorAuxiliar = Random.Range (0, 5);
			while ((indicativoPosSpriteElegidos.Contains ("-" + _valorAuxiliar.ToString () + "-")) && (indicativoPosSpriteElegidos != "")) {
				_valorAuxiliar = Random.Range (0, 5);

			}
			indicativoPosSpriteElegidos = indicativoPosSpriteElegidos + _valorAuxiliar.ToString() + "-";
			valorPosicion [i] = _valorAuxiliar;

		}
		int indiceElemento = 0;

		// Scenarios above 2 get a random tint and the rest stay _blanco. The target, piece and
		// shadow share one sprite, with the shadow drawn in _negro. ActualizaPosicionInicial runs
		// after the piece is moved, so it sees the shuffled position.
		foreach (ElementoPuzzle Elemento in ElementosPuzzle) {
			if (_escenario > 2) {
				ColorAAsignar = _gm.ColorAlAzar ().Color;
			} else {
				ColorAAsignar = _blanco;
			}
			Elemento.Sombra.GetComponent<SpriteRenderer> ().color = _negro;
			SpriteAAsignar = _SpriteElementos[valorAnimalSprite [indiceElemento]];
			PosicionAAsignar = PuzzlePosicion [valorPosicion[indiceElemento]];
			NombreAAsignar = _nombreElementos [valorAnimalSprite [indiceElemento]];

			Elemento.Elemento.GetComponent<SpriteRenderer> ().sprite = SpriteAAsignar;
			Elemento.Puzzle.GetComponent<SpriteRenderer> ().sprite = SpriteAAsignar;
			Elemento.Sombra.GetComponent<SpriteRenderer> ().sprite = SpriteAAsignar;

			Elemento.Puzzle.GetComponent<SpriteRenderer> ().color = ColorAAsignar;

			Elemento.Puzzle.transform.position = PosicionAAsignar;
			Elemento.Puzzle.transform.GetComponent<ArrastreForma> ().ActualizaPosicionInicial ();
			Elemento.Nombre.GetComponent<EasyFontTextMesh> ().Text = NombreAAsignar;
			Elemento.Nombre.GetComponent<Localizator>().Localizar(NombreAAsignar);

			// The first piece is also mirrored onto the Puzzle1Fijo renderer.
			if (indiceElemento == 0) {
				_srPuzzle1Fijo.sprite = SpriteAAsignar;
				_srPuzzle1Fijo.color = ColorAAsignar;
			}

			indiceElemento = indiceElemento + 1;
		}

        _jugando = true;
    }
	public void PlayWhoses()
	{
		_mm.PlayWhose();
	}
    /// <summary>
    /// Keeps the pointer inside a screen margin: x between 30 and width-30, y between 20 and
    /// height-50. A touch at x 5 is treated as x 30.
    /// </summary>
    private Vector2 AplicarLimites(Vector2 entrada)
	{
		return new Vector2(
			Mathf.Min(Screen.width - 30, Mathf.Max(30f, entrada.x)),
			Mathf.Min(Screen.height - 50, Mathf.Max(20f, entrada.y))
        );
	}

	/// <summary>
	/// Input and snapping run only until the puzzle is solved and while it is not paused.
	/// </summary>
	void Update () {
        if (_resuelto == false && !_estadoPausa)
        {
            //Control de arrastre:
            if (_dedoActual >= 0)
            {
                bool seguir = false;

                foreach (Touch touch in Input.touches)
                {
                    if (touch.fingerId == _dedoActual)
                    {
                        if (touch.phase == TouchPhase.Moved)
                        {
                            Vector3 arrastrePuntero = Camera.main.ScreenToWorldPoint(AplicarLimites(touch.position));
                            arrastrePuntero.z = 0f;
                            _formaArrastrada.Arrastrar(arrastrePuntero);
                            seguir = true;
                        }
                        else if (touch.phase == TouchPhase.Stationary)
                        {
                            seguir = true;
                        }
                        break;
                    }
                }
                if (!seguir && Input.GetMouseButton(0) && _dedoActual == _dedoRaton)
                {
                    Vector3 arrastrePuntero = Camera.main.ScreenToWorldPoint(AplicarLimites(Input.mousePosition));
                    arrastrePuntero.z = 0f;
                    _formaArrastrada.Arrastrar(arrastrePuntero);
                    seguir = true;
                }

                if (seguir == false)
                {
                    _dedoActual = -1;
                }

            }
            else
            {
                // The first Began touch over a collider in _mascaraTiles grabs it; that collider
                // must carry an ArrastreForma.
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        Vector3 ptoDeteccion = Camera.main.ScreenToWorldPoint(AplicarLimites(touch.position));
                        Collider2D colis = Physics2D.OverlapPoint(ptoDeteccion, _mascaraTiles);
                        if (colis)
                        {
                            _formaArrastrada = colis.GetComponent<ArrastreForma>();
                            ptoDeteccion.z = 0f;
                            _formaArrastrada.Agarrar(ptoDeteccion);
                            _dedoActual = touch.fingerId;
                            break;
                        }
                    }
                }
                // The mouse can grab only when no touch grabbed a piece this frame.
                if (Input.GetMouseButtonDown(0) && _dedoActual < 0)
                {
                    Vector3 ptoDeteccion = Camera.main.ScreenToWorldPoint(AplicarLimites(Input.mousePosition));
                    Collider2D colis = Physics2D.OverlapPoint(ptoDeteccion, _mascaraTiles);
                    if (colis)
                    {
                        _formaArrastrada = colis.GetComponent<ArrastreForma>();
                        ptoDeteccion.z = 0f;
                        _formaArrastrada.Agarrar(ptoDeteccion);
                        _dedoActual = _dedoRaton;
                    }
                }
            }

            int _numeroPieza = 1;
            foreach (ElementoPuzzle _piezaPuzzle in ElementosPuzzle)
            {
                // A piece snaps when it is within PrecisionSeleccionada of its target, its
                // collider is still on and it is not returning. Turning the collider off keeps
                // each piece from counting twice.
                if ((_piezaPuzzle.Puzzle.transform.position - _piezaPuzzle.Elemento.transform.position).magnitude < PrecisionSeleccionada
                    && _piezaPuzzle.Puzzle.GetComponent<Collider2D>().enabled == true && _piezaPuzzle.Puzzle.GetComponent<ArrastreForma>().GetVolviendo() == false)
                {
                    
                    _piezaPuzzle.Puzzle.transform.position = _piezaPuzzle.Elemento.transform.position;
                    _piezaPuzzle.Puzzle.GetComponent<Collider2D>().enabled = false;
                    _formaArrastrada = null;
                    _dedoActual = -1;

                    PiezasColocadas = PiezasColocadas + 1;
                    _piezaPuzzle.Puzzle.GetComponent<ArrastreForma>().Celebrar();

                    // The trigger name uses the piece's 1-based index, so the third piece fires
                    // "PiezaResuelta3".
                    _anim.SetTrigger("PiezaResuelta" + _numeroPieza.ToString());
                    _mm.PlayAcierto();
                }
                _numeroPieza += 1;
            }

            if (PiezasColocadas > 4)
            {
                // PartidaTerminada sets _resuelto, so the block above stops and this runs only
                // once.
                PartidaTerminada();
            }

        }
    }

    /// <summary>
    /// At 125.4 s this shows 2 minutes and "05" seconds, and stars are max(1, 10-12) = 1. At 47 s
    /// it gives 10-4 = 6 stars. The stars are added to GameManager.Estrellas, which persists them.
    /// </summary>
    public override void PartidaTerminada()
    {
        base.PartidaTerminada();
        _jugando = false;
        _resuelto = true;
        _anim.SetTrigger("PuzzleConseguido");
        _mm.PlayVictory();
        float _tiempoTotal = Time.time - _tiempoInicial;
        float _tiempoMinutos = Mathf.FloorToInt(_tiempoTotal / 60f);
        GameObject.Find("Minutos").GetComponent<EasyFontTextMesh>().Text = _tiempoMinutos.ToString();
        float _tiempoSegundos = Mathf.FloorToInt(_tiempoTotal - _tiempoMinutos * 60);
        if (_tiempoSegundos < 10.0f) {
            GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text = "0" + _tiempoSegundos.ToString();
        }
        else {
            GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text = _tiempoSegundos.ToString();
        }
        int _estrellas = Mathf.Max(1, 10 - Mathf.FloorToInt(_tiempoTotal / 10));
        Analitica("Gana", Mathf.FloorToInt(_tiempoTotal), _estrellas);
        GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text = _estrellas.ToString();
        _gm.Estrellas += _estrellas;
        _gm.OrigenDeEstrellas = 3;
    }


    /// <summary>
    /// The piece moves to z -0.1 with sortingOrder 210, and its first child gets 209. Every other
    /// piece drawn above its old order drops 2 in order and moves back 0.02 in z. With null, the
    /// old order is 0, so all positively ordered pieces shift.
    /// </summary>
    public void TraerAlFrente(GameObject _pieza)
    {
        Vector3 _posicion;
        int _ordenAnterior = 0;
        if (_pieza != null)
        {
            _posicion = _pieza.transform.position;
            _posicion.z = -0.1f;
            _pieza.transform.position = _posicion;
            _ordenAnterior = _pieza.GetComponent<SpriteRenderer>().sortingOrder;
            _pieza.GetComponent<SpriteRenderer>().sortingOrder = 210;
            if (_pieza.transform.childCount > 0)
            {
                Transform _hijo = _pieza.transform.GetChild(0);
                _hijo.GetComponent<SpriteRenderer>().sortingOrder = 209;
            }
        }
        int _i = 0;
        foreach (ElementoPuzzle _elem in ElementosPuzzle)
        {
            _i += 1;
            if (_elem.Puzzle != _pieza)
            {
                if (_elem.Puzzle.GetComponent<SpriteRenderer>().sortingOrder > _ordenAnterior)
                {
                    _posicion = _elem.Puzzle.transform.position;
                    _posicion.z += 0.02f;
                    _elem.Puzzle.transform.position = _posicion;
                    SpriteRenderer _spr = _elem.Puzzle.GetComponent<SpriteRenderer>();
                    _spr.sortingOrder = _spr.sortingOrder - 2;
                    if (_elem.Puzzle.transform.childCount > 0)
                    {
                        Transform _hijo = _elem.Puzzle.transform.GetChild(0);
                        SpriteRenderer _spr2 = _hijo.GetComponent<SpriteRenderer>();
                        _spr2.sortingOrder = _spr2.sortingOrder - 2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// escena is stored, but the delayed call always loads "Menu" one second after the transition
    /// trigger.
    /// </summary>
    public override void IrAMenu(string escena)
    {
        _escena = escena;
        _anim.SetTrigger("IrAEscena");
        Invoke("_cargarMenu", 1.0f);
    }

    void _cargarMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Acts only while playing and not mid-pause. Pausing opens the window at once and sets
    /// timeScale to 0 after 0.4 s in _pausarFin, with Pausando blocking calls in between. Resuming
    /// restores timeScale 1 immediately.
    /// </summary>
    public override void SetPausa(bool _pausado = true)
    {
        if ((Pausando == false)
            &&(_jugando==true))
        {
            if (_pausado == true)
            {
                if (_estadoPausa == false)
                {
                    Pausando = true;
                    _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                    _animPausa.SetBool("Pausa", _pausado);
                    _estadoPausa = true;
                    _mm.Pausa(true);
                    Invoke("_pausarFin", 0.4f);
                }
			}
            else
            {
                _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                _animPausa.SetBool("Pausa", _pausado);
                Time.timeScale = 1f;

                _mm.Pausa(false);
                _estadoPausa = false;
            }

        }
    }

    public bool GetPausa()
    {
        return _estadoPausa;
    }

    void _pausarFin()
    {
        Time.timeScale = 0f;
        Pausando = false;
    }

	/// <summary>
	/// Returns to Menu through LevelManager.Instance and then shows an interstitial ad.
	/// </summary>
	public void Final()
	{
		LevelManager.Instance.IrAMenu("Menu");
		AdManager.Instance.ShowInterstitial();
	}
}
