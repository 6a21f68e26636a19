/*
 * Keeps game state that outlives scene loads and serves shared content to other scripts through
 * the static Instance. Awake loads the string table and copies saved values from DatosJuego into
 * fields, and most property setters write changes back to DatosJuego. Start marks the object
 * DontDestroyOnLoad, then loads either Cinematica or Menu a second later. Localizar translates a
 * Spanish source string into the current language. The shape, category and color helpers clamp
 * Escenario or tematica into Categorias indices 0–2. AjusteNivel turns runs of balloon hits and
 * misses into level steps of +1 or -1.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    [HideInInspector] public bool EnPantallaColeccion;
    private int _nivel;
    private int _edad;
    private int _aciertosGlobos;
    private int _erroresGlobos;
    public CromoColeccion[] cromos;
    private ContenedorCadenas _cadenas;
    public FuenteIdioma[] FuentesIdioma;
    private bool _desbloquear;

    public CategoriaSO[] Categorias;
    public ColorJuego[] Colores;
    public CategoriaSO Puzles;

    public int FormaCorrecta;
    public int ColorCorrecto;

    private bool _valorado;
    private bool _premium;
    private int _estrellas;

    [HideInInspector] public int EstrellasEntregadas;
    [HideInInspector] public int OrigenDeEstrellas;

    public static GameManager Instance {
        get {
            return s_gameManager;
        }
    }

    private int _paginasAPasar;
    private Sprite _temaColeccion;
    private int _escenario = -1;
    public int OrdenJuego;
    private int _tematica;

    /// <summary>
    /// Indexed by _nivel in NombreNivel, so Nivel must stay within 0–2 or that read throws.
    /// </summary>
    private string[] nombresNivel={"fácil","medio","difícil"};

    private string _idioma = "en";

    private static GameManager s_gameManager = null;

    int[] RompecabezasElegidos = new int[4];

    public bool Valorado
    {
        get {
            return _valorado;
        }
		set { 
			_valorado = value;
			DatosJuego.Valorado = _valorado;
		}
    }
	public bool Premium
	{
		get {
			return _premium;
		}
		set { 
			_premium = value;
			DatosJuego.Premium = _premium;
		}
	}
    public int Estrellas {
		get { 
			return _estrellas; 
		} 
		set { 
			_estrellas = value;
			DatosJuego.Estrellas = _estrellas; 
		} 
    }

    /// <summary>
    /// Reading consumes the value: the getter returns what was stored and resets it to 0. After
    /// setting 2, the first read gives 2 and the next gives 0.
    /// </summary>
    public int PaginasAPasar
    {
        get {
            int _pasar = _paginasAPasar;
            _paginasAPasar = 0;
            return _pasar;
        }
        set { _paginasAPasar = value; }
    }

    public Sprite TemaColeccion
    {
        get { return _temaColeccion; }
        set { _temaColeccion = value; }
    }

    /// <summary>
    /// Any value of 0 or more plays that scenario's selection music, and a negative value plays the
    /// menu music. The field starts at -1 directly, so no music call happens until the first
    /// assignment.
    /// </summary>
    public int Escenario {
        get { return _escenario; }
        set { 
			_escenario = value;
			if (_escenario >= 0) {
				MusicManager.Instance.PlaySelection (_escenario);
			} else {
				MusicManager.Instance.PlayMenu ();
			}
		}
    }
    public int Tematica
    {
        get { return _tematica; }
        set { _tematica = value; }
    }

    public string NombreNivel
    {
        get {
            return nombresNivel[_nivel];
        }
    }

    public int Nivel
    {
		get { 
			return _nivel; 
		} 
		set {
			_nivel = value; 
			DatosJuego.Nivel = _nivel;
		}
    }
    public int Edad
    {
		get { 
			return _edad; 
		}
		set{
			_edad = value;
			DatosJuego.Edad = _edad;
		}
    }
    
    /// <summary>
    /// Fields are read straight from DatosJuego rather than through the setters, so startup writes
    /// nothing back. EstrellasEntregadas starts equal to the saved star count. Turning off
    /// simulateMouseWithTouches stops touches from also raising mouse events.
    /// </summary>
    private void Awake()
    {
        s_gameManager = this;
        LeerCadenas();
        _idioma = DatosJuego.Idioma;

		_estrellas = DatosJuego.Estrellas;
		_valorado = DatosJuego.Valorado;
		_premium = DatosJuego.Premium;
		EstrellasEntregadas = _estrellas;

        _edad = DatosJuego.Edad;
        _nivel = DatosJuego.Nivel;
        Input.simulateMouseWithTouches = false;
    }

    // Use this for initialization
    void Start() {
        // Invoke finds its targets by name, so cargarCinematica and cargarMenu must keep these
        // exact names.
        DontDestroyOnLoad(this.gameObject);

        Analytics.CustomEvent("CompanyCargado");
        if (!DatosJuego.Cinematica)
        {
                Invoke("cargarCinematica", 1.0f);
        }
        else
        {
            Invoke("cargarMenu", 1.0f);
        }
    }

    void cargarMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    void cargarCinematica()
    {
        SceneManager.LoadScene("Cinematica");
    }

    public string ObtenerIdioma()
    {
        return _idioma;
    }
    /// <summary>
    /// Stores the code and persists it; Localizar and ObtenerFuente read it on their next call.
    /// </summary>
    public void SeleccionarIdioma(string idioma)
    {
        _idioma = idioma;
        DatosJuego.Idioma = _idioma;
    }

	public void LeerCadenas()
	{
		_cadenas = ContenedorCadenas.Load ();
	}


	/// <summary>
	/// For "es" the input comes back unchanged. Otherwise the first entry whose CadenaES equals the
	/// input supplies the column for the current code, and a code with no branch leaves the input
	/// unchanged. If no entry matches, the input itself is returned.
	/// </summary>
	public string Localizar(string cadenaOrigen)
	{
		string _cadenaFinal = cadenaOrigen;
		if (_idioma != "es") {
			for (int _i = 0; _i < _cadenas.Cadenas.Count; _i++) {
				if (_cadenas.Cadenas [_i].CadenaES == cadenaOrigen) {

					if (_idioma == "en")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaEN;
					if (_idioma == "it")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaIT;
					if (_idioma == "fr")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaFR;
					if (_idioma == "pt")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaPT;
					if (_idioma == "sv")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaSV;
					if (_idioma == "ru")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaRU;
					if (_idioma == "de")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaDE;
					if (_idioma == "no")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaNO;
					if (_idioma == "fi")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaFI;
					if (_idioma == "da")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaDA;
					if (_idioma == "ko")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaKO;
					if (_idioma == "cs")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaCS;
					if (_idioma == "ct")
						_cadenaFinal = _cadenas.Cadenas [_i].CadenaCT;
					
					// A found but empty translation becomes a single space here, so the log below
					// never fires for it.
					if (_cadenaFinal == string.Empty)
						_cadenaFinal = " ";
					
					break;
				}
			}
		}

		// Only an empty input reaches this with an empty result, in "es" or when nothing matched,
		// and it also comes out as a single space.
		if (_cadenaFinal == string.Empty) {
			Debug.Log ("No existe la cadena '" + cadenaOrigen + "' en el idioma " + _idioma);
			_cadenaFinal = " ";
		}
			
		return _cadenaFinal;
	}


    /// <summary>
    /// Returns the font of the first FuenteIdioma whose Idioma equals the current code, or null
    /// when none matches.
    /// </summary>
    public Font ObtenerFuente()
	{
		foreach (FuenteIdioma _fuenteIdioma in FuentesIdioma) {
			if (_fuenteIdioma.Idioma == _idioma)
				return _fuenteIdioma.Fuente;
		}
		return null;
	}

    /// <summary>
    /// The category index is Escenario clamped to 0–2, so -1 uses 0 and 5 uses 2. A forma past the
    /// end drops to the last variant; a negative forma is not adjusted.
    /// </summary>
    public Sprite ObtenerForma(int forma = 0)
    {
        if (forma >= Categorias[Mathf.Max(0, Mathf.Min(2, _escenario))].Variantes.Length)
        {
            Debug.Log("La forma pedida esta fuera del rango");
            forma = Categorias[Mathf.Max(0, Mathf.Min(2, _escenario))].Variantes.Length - 1;
        }

        return Categorias[Mathf.Max(0, Mathf.Min(2, _escenario))].Variantes[forma].Imagen;
    }

	/// <summary>
	/// Uses the same category clamp as ObtenerForma but no range check on forma.
	/// </summary>
	public string ObtenerNombreForma(int forma = 0)
	{
		return Categorias[Mathf.Max(0, Mathf.Min(2, _escenario))].Variantes[forma].Nombre;
	}

	public CategoriaSO Sorteo(int tematica)
	{
		CategoriaSO categoria = Categorias [Mathf.Max (0, Mathf.Min (2, tematica))];
		return categoria.Sorteo ();
	}

    /// <summary>
    /// Returns every color exactly once, reordered by the index array from
    /// Sorteos.SorteoPosiciones; the result has the same length as Colores.
    /// </summary>
    public ColorJuego[] SorteoColores()
    {
        int totalColores = Colores.Length;
        int[] juegoColores = Sorteos.SorteoPosiciones(totalColores, 0);
        ColorJuego[] colors = new ColorJuego[totalColores];
        for (int i = 0; i < totalColores; i++)
        {
            colors[i] = Colores[juegoColores[i]];
        }
        return colors;
    }

    public CategoriaSO SorteoMemory(int parejas)
    {
        return Puzles.SorteoMemory(parejas);
    }

    public VarianteSO ElementoAlAzar(int tematica)
    {
        return Categorias[Mathf.Max(0, Mathf.Min(2, tematica))].ElementoAlAzar();
    }

	/// <summary>
	/// The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can be
	/// picked.
	/// </summary>
	public ColorJuego ColorAlAzar()
	{
		int totalColores = Colores.Length;
		int elemento = UnityEngine.Random.Range (0, totalColores);
		return Colores [elemento];
	}

    /// <summary>
    /// When no cromo matches, it returns false and the outputs keep 0, true and 0.
    /// </summary>
    public bool ObtenerCromo(string nombreCromo, out int estrellasCromo, out bool valoracionCromo, out int paginasAPasar)
    {
        bool encontrado = false;
        estrellasCromo = 0;
        valoracionCromo = true;
        paginasAPasar = 0;
        foreach (CromoColeccion _cr in cromos)
        {
            if (_cr.Nombre == nombreCromo)
            {
                estrellasCromo = _cr.Estrellas;
                valoracionCromo = _cr.Valorar;
                paginasAPasar = _cr.PaginasAPasar;
                encontrado = true;
                break;
            }
        }

        return encontrado;
    }

    /// <summary>
    /// A hit clears the miss streak and a miss clears the hit streak. The fourth hit in a row
    /// returns +1 and restarts the count, and the second miss in a row returns -1. For example,
    /// true ×3 gives 0, 0, 0, then a fourth true gives 1; false, false gives 0, then -1.
    /// </summary>
    public int AjusteNivel(bool resultadoGlobos)
    {
        int ajuste = 0;
        if (resultadoGlobos)
        {
            _aciertosGlobos++;
            _erroresGlobos = 0;
            if (_aciertosGlobos > 3)
            {
                ajuste = 1;
                _aciertosGlobos = 0;
            }
        }
        else
        {
            _erroresGlobos++;
            _aciertosGlobos = 0;
            if (_erroresGlobos > 1)
            {
                ajuste = -1;
                _erroresGlobos = 0;
            }

        }
        return ajuste;
    }

}
