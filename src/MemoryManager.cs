/*
 * Controls one scene of a memory matching game. Start uses GameManager to choose the mode. The
 * collection screen plays picture pairs on a selectable grid. Level 0 plays fruit or instrument
 * images, depending on scenario. Higher levels play arithmetic pairs that match an expression to
 * its result. PrepararPuzle lays out the tiles. Taps go from Update through DestaparTile to
 * MemoryTile.Destapar, and IndicarDestape then compares the two uncovered tiles by Nombre,
 * resolving them or covering them again. After the last pair, PartidaTerminada shows the time and
 * awards stars. Pausing and leaving are staged with Invoke delays so animations can play first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class MemoryManager : LevelManager
{
    enum TiposMemory { parejas, frutas, instrumentos, operaciones };
    /// <summary>
    /// The subclass keeps its own typed static next to the base one; Awake sets both.
    /// </summary>
    private static MemoryManager s_MemoryManager = null;

    public static MemoryManager Instance
    {
        get { return s_MemoryManager; }
    }

    protected override void Awake()
    {
        base.Awake();

        s_MemoryManager = this;

    }

    protected override string _nombreEvento
    {
        get
        {
            string nombre = nombreAnaliticas;
            if (GameManager.Instance)
            {
                // The event name uses the chosen grid index instead of the scenario; for example,
                // "test", index 2 and level 0 give "testD2N0".
                nombre += "D" + _indiceDimensiones + "N" + GameManager.Instance.Nivel;
            }
            return nombre;
        }
    }

    public GameObject _prefabTile;
    private MemoryTile[] _tiles;
    public LayerMask _mascaraTiles;
    private Animator _buddyAnimator;
    private string _escena;

    public CategoriaSO[] parejaEjercicio;
    public Sprite[] reversoEjercicio;

    public AjusteParametrosSO[] parametrosA;
    public AjusteParametrosSO[] parametrosB;
    private AjusteParametrosSO parametrosActuales;
    private string simboloOperacion;

    List<string> textoTiles;
    List<int> resultados;

    private void Start()
    {

        _animator = GetComponent<Animator>();

        // Each row is {columns, rows}. Index 0 is a 3×2 grid of 6 tiles, and index 5 is a 6×4 grid
        // of 24 tiles.
        _dimPuzle = new int[,] { { 3, 2 }, { 4, 2 }, { 4, 3 }, { 4, 4 }, { 5, 4 }, { 6, 4 } };


        // Without a GameManager the scene cannot be set up, so it loads the "company" scene
        // instead.
        if (GameManager.Instance)
        {
            _gm = GameManager.Instance;
            _mm = MusicManager.Instance;
            _buddyAnimator = GameObject.Find("BuddyInicio").GetComponent<Animator>();

            if (_gm.EnPantallaColeccion)
            {
                tipoMemory = TiposMemory.parejas;
                // Collection mode keeps the buddy visible and starts its walk 0.8 s later.
                Invoke("PasearBuddy", 0.8f);
            }
            else
            {

                if (_gm.Escenario == 2)
                {
                    if (_gm.Nivel == 0)
                    {
                        tipoMemory = TiposMemory.frutas;
                        _gm.Tematica = 0;
                    }
                    else
                    {
                        tipoMemory = TiposMemory.operaciones;
                        // parametrosA is indexed by Nivel, so it needs at least Nivel+1 entries;
                        // this branch is never reached with Nivel 0.
                        parametrosActuales = parametrosA[_gm.Nivel];
                        simboloOperacion = parametrosActuales.SimboloOperacion;
                        SortearOperaciones();
                    }
                }
                else
                {
                    if (_gm.Nivel == 0)
                    {
                        tipoMemory = TiposMemory.instrumentos;
                        _gm.Tematica = 1;
                    }
                    else
                    {
                        tipoMemory = TiposMemory.operaciones;
                        parametrosActuales = parametrosB[_gm.Nivel];
                        simboloOperacion = parametrosActuales.SimboloOperacion;
                        SortearOperaciones();
                    }
                }
                // Exercise modes skip grid selection: the buddy is hidden and the animator jumps
                // to the start state without the selection step.
                _buddyAnimator.gameObject.SetActive(false);
                _animator.Play("InicioEscenaSinSeleccion");
            }

        }
        else
        {
            SceneManager.LoadScene("company");
        }

    }

    /// <summary>
    /// Draws four operations. Slots 0–3 of textoTiles hold the expression text, and slots 4–7 hold
    /// its result. Both slots of resultados store the same result, so each expression tile has a
    /// matching result tile.
    /// </summary>
    private void SortearOperaciones()
    {
        textoTiles = new List<string>(8) { "", "", "", "", "", "", "", "" };
        resultados = new List<int>(8) { 0, 0, 0, 0, 0, 0, 0, 0 };

        string op = string.Empty;
        int res = 0;
        for (int i = 0; i < 4; i++)
        {
            // Each operation is redrawn until its result differs from those already stored, for at
            // most 1000 tries; after that a repeated result is kept. Unfilled slots hold 0, so a
            // result of 0 also counts as taken.
            int iters = 0;
            do
            {
                iters++;
                parametrosActuales.SortearOperacion(0, out res, out op, false, false, false);
            } while (resultados.Contains(res) && iters < 1000);
            textoTiles[i] = op;
            textoTiles[i + 4] = res.ToString();

            resultados[i] = res;
            resultados[i + 4] = res;
        }

    }

    private void Update()
    {
        // Taps are ignored while paused and for 0.5 s after unpausing, until _permitirDestape
        // clears the flag.
        if (!_estadoPausa)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 20, _mascaraTiles))
                {
                    DestaparTile(hit.transform);
                }
            }
            foreach (var item in Input.touches)
            {
                if (item.phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(item.position);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 20, _mascaraTiles))
                    {
                        DestaparTile(hit.transform);
                    }

                }
            }
        }
    }

    private void DestaparTile(Transform _tile)
    {
        // At most two tiles count as uncovered per attempt. The counter only rises when Destapar
        // returns true.
        if (_tilesDestapados < 2)
        {
            if (_tile.GetComponent<MemoryTile>().Destapar())
            {
                _mm.PlayWhose();
                _tilesDestapados++;
            }

        }
        else
        {
            //Ya están destapados los dos pero no se han chequeado
            if (_actualDestapado != null && _anteriorDestapado != null)
            {
                //Hay que tapar los dos anterioremente destapados
                CancelInvoke("TaparTodo");
                // Reached on a third tap after a mismatch. It cancels the pending delayed cover,
                // covers both tiles now, and then uncovers the newly tapped tile as the first of a
                // new attempt. If both tiles are uncovered but not yet reported through
                // IndicarDestape, the tap is dropped.
                TaparTodo();
                _tilesDestapados = 0;
                if (_tile.GetComponent<MemoryTile>().Destapar())
                {
                    _mm.PlayWhose();
                    _tilesDestapados++;
                }
            }

        }
    }

    public void IndicarDestape(MemoryTile _destapado)
    {
        // The first report stores the tile and its Nombre; the second report is compared with it.
        if (_anteriorDestapado == null)
        {
            _anteriorDestapado = _destapado;
            _nombreAnteriorDestapado = _destapado.Nombre;
        }
        else
        {
            _actualDestapado = _destapado;
            if (_nombreAnteriorDestapado == _actualDestapado.Nombre)
            {
                _mm.PlayAcierto();
                _parejasRestantes--;
                _anteriorDestapado.Resuelto();
                _actualDestapado.Resuelto();

                // On the last pair the references are left set and _tilesDestapados stays at 2, so
                // DestaparTile ignores further taps.
                if (_parejasRestantes == 0)
                {
                    _jugando = false;
                    PartidaTerminada();

                }
                else
                {
                    _anteriorDestapado = null;
                    _actualDestapado = null;
                    _tilesDestapados = 0;
                }
            }
            else
            {
                _mm.PlayError();
                // After a mismatch both references stay set, so TaparTodo (after 0.5 s, or sooner
                // via a third tap) can cover them.
                Invoke("TaparTodo", 0.5f);
            }
        }
    }

    private void TaparTodo()
    {
        // This needs both references set; it only runs after a mismatched second tile.
        _anteriorDestapado.Tapar();
        _actualDestapado.Tapar();
        _anteriorDestapado = null;
        _actualDestapado = null;
        _tilesDestapados = 0;
    }

    public void PlayWhoses()
    {
        _mm.PlayWhose();
    }

    private void PrepararPuzle()
    {
        // Play starts here, so the time measured for stars and analytics runs from when the grid
        // is built.
        _jugando = true;
        _tiempoInicial = Time.time;

        int _columnas, _filas;
        if (tipoMemory == TiposMemory.parejas)
        {
            _columnas = _dimPuzle[_indiceDimensiones, 0];
            _filas = _dimPuzle[_indiceDimensiones, 1];
        }
        else
        {
            // Exercise modes always use 4×2, which matches the eight entries filled by
            // SortearOperaciones.
            _columnas = 4;
            _filas = 2;
        }

        //6 es el tamaño de la cuadrícula, se adapta al puzle                                                                                                                                                      
        float _tamañoTile = Mathf.Min(6.0f / _filas, 10.0f / _columnas);
        // Tiles fit a 6-unit-high by 10-unit-wide area. A 4×2 grid gives min(3, 2.5) = 2.5, and a
        // 6×4 grid gives min(1.5, 1.67) = 1.5.
        _numeroPiezas = _filas * _columnas;
        // One pair per two tiles; a 6×4 grid gives 12 pairs to find.
        _parejasRestantes = _numeroPiezas / 2;
        _tiles = new MemoryTile[_numeroPiezas];
        Transform _padre = GameObject.Find("MemoryPuzzle").transform;

        VarianteSO[] listaImagenes = null;
        Sprite _dorso = null;
        // These indices into the eight text and result entries are only read in operaciones mode,
        // whose grid always has eight tiles.
        int[] _posiciones = Sorteos.SorteoPosiciones(8);

        if (tipoMemory == TiposMemory.parejas)
        {
            // listaImagenes is read at index c for every tile, so the returned Variantes must have
            // at least _numeroPiezas entries.
            listaImagenes = _gm.Puzles.SorteoMemory(_parejasRestantes).Variantes;
            _dorso = _gm.TemaColeccion;
        }
        else if (tipoMemory == TiposMemory.frutas)
        {
            listaImagenes = parejaEjercicio[0].Sorteo().Variantes;
            _dorso = reversoEjercicio[0];
        }
        else if (tipoMemory == TiposMemory.instrumentos)
        {
            listaImagenes = parejaEjercicio[1].Sorteo().Variantes;
            _dorso = reversoEjercicio[1];
        }

        int c = 0;
        for (int j = 0; j < _filas; j++)
        {
            // Rows are centred on the parent with a 0.1 gap. With 2 rows of size 2.5, row 0 sits
            // at -0.5 × 2.6 = -1.3.
            float _yPos = (j - (_filas - 1f) / 2) * (_tamañoTile + 0.1f);

            for (int i = 0; i < _columnas; i++)
            {
                GameObject _nuevoTile = Instantiate(_prefabTile);
                _nuevoTile.transform.parent = _padre;

                // Columns are centred the same way. With 4 columns of size 2.5, column 0 sits at
                // -1.5 × 2.6 = -3.9.
                float _xPos = (i - (_columnas - 1f) / 2) * (_tamañoTile + 0.1f);
                _nuevoTile.transform.localScale = new Vector3(_tamañoTile, _tamañoTile, 1);

                MemoryTile _tile = _nuevoTile.GetComponent<MemoryTile>();
                if (tipoMemory == TiposMemory.operaciones)
                {
                    // Operation tiles get their expression or result text, the operation symbol,
                    // and the result as a string, taken through the shuffled position c.
                    _tile.ColocacionInicial(new Vector3(_xPos, _yPos, -1), 12, textoTiles[_posiciones[c]], simboloOperacion, resultados[_posiciones[c]].ToString());
                }
                else
                {
                    _tile.ColocacionInicial(new Vector3(_xPos, _yPos, -1), 12, listaImagenes[c], _dorso);
                }

                // Tiles are stored row by row in creation order.
                _tiles[c] = _tile;

                c++;
            }
        }
    }

    public void CargarEscena()
    {
        SceneManager.LoadScene(_escena);
    }

    public void ComprobarTutorial()
    {
        _animator.SetTrigger("ElegirNivel");
    }

    public void PasearBuddy()
    {
        _buddyAnimator.SetTrigger("Pasear");
    }

    public override void SaltarTutorial()
    {
        // Plays the ElegirNivel state at normalized time 1, which jumps to its end.
        _animator.Play("ElegirNivel", -1, 1);
    }

    public void FinSeleccionPiezas(int indice)
    {
        _jugando = true;
        // The index is set before Analitica so that the "Entra" event name already includes the
        // chosen grid.
        _indiceDimensiones = indice;
        Analitica("Entra");
        _animator.SetTrigger("FinElegirNivel");
        GameObject.Find("BuddyInicio").GetComponent<BuddyAnimations>().BuddyVolver();

        _mm.PlayPuzzle();

    }

    public override void PartidaTerminada()
    {
        // The base call requests the interstitial that Final and the victory button later show.
        base.PartidaTerminada();

        // "Gana" is sent twice: here with no time or stars, and again below with both.
        Analitica("Gana");

        if (_gm.EnPantallaColeccion)
            _escena = "Coleccion";
        else
            _escena = "Menu";

        _animator.SetTrigger("BienTotal");
        _mm.PlayVictory();

        int nivel = GameManager.Instance.Nivel;
        // The difficulty flag for this level is raised from 0 to 1 only once.
        if (DatosJuego.GetDificultad("memory", 0, nivel, 0) == 0)
        {
            DatosJuego.SetDificultad("memory", 0, nivel, 1);
        }

        float t = Time.time - _tiempoInicial;

        // For t = 125.4 s this gives 2 minutes, then 5 seconds, which is shown as "05".
        float minutos = Mathf.FloorToInt(t / 60);

        GameObject.Find("Minutos").GetComponent<EasyFontTextMesh>().Text = minutos.ToString();

        float segundos = Mathf.FloorToInt(t - minutos * 60);
        if (segundos < 10)
        {
            GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text = "0" + segundos;
        }
        else
        {
            GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text = segundos.ToString();
        }

        // The player loses one star from 10 for every 3 s per pair, with a minimum of 1. With 3
        // pairs, t = 20 gives 10 − floor(20 / 9) = 8; at 81 s or more the result is 1.
        int nuevasEstrellas = Mathf.Max(1, 10 - Mathf.FloorToInt(t / (3 * (_numeroPiezas / 2))));
        Analitica("Gana", Mathf.FloorToInt(t), nuevasEstrellas);
        GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text = nuevasEstrellas.ToString();
        _gm.Estrellas += nuevasEstrellas;
        _gm.OrigenDeEstrellas = 0;
    }

    public override void IrAMenu(string escena)
    {
        // The escena argument is not used; the target is chosen from the collection flag, and the
        // scene loads 1 s after the exit animation starts.
        if (_gm.EnPantallaColeccion)
            _escena = "Coleccion";
        else
            _escena = "Menu";


        _animator.SetTrigger("IrAEscena");
        Invoke("_cargarMenu", 1f);
    }

    private void _cargarMenu()
    {
        SceneManager.LoadScene(_escena);
    }

    public override void SetPausa(bool _pausado = true)
    {
        // Requests are ignored before play starts and while a pause is still settling.
        if (!Pausando && _jugando)
        {
            if (_pausado)
            {
                if (!_estadoPausa)
                {
                    Pausando = true;
                    _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                    _animPausa.SetBool("Pausa", _pausado);
                    _estadoPausa = true;
                    _mm.Pausa(true);
                    // Time stops only after 0.5 s, so the pause window can animate in first.
                    Invoke("_pausarFin", 0.5f);
                }
            }
            else
            {
                _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                _animPausa.SetBool("Pausa", _pausado);
                // Time resumes at once, but _estadoPausa stays true for 0.5 s, so taps during the
                // closing animation do not uncover tiles.
                Time.timeScale = 1.0f;
                Invoke("_permitirDestape", 0.5f);
                _mm.Pausa(false);

            }
        }

    }

    private void _pausarFin()
    {
        Time.timeScale = 0;
        Pausando = false;
    }

    private void _permitirDestape()
    {
        _estadoPausa = false;
    }

    public void Final()
    {
        // This goes through the shared base Instance, then shows the interstitial requested at
        // game end.
        LevelManager.Instance.IrAMenu("Menu");
        AdManager.Instance.ShowInterstitial();
    }

    private Animator _animator;

    private Animator _animPausa;
    /// <summary>
    /// True from the start of a pause until _pausarFin sets timeScale to 0.
    /// </summary>
    public bool Pausando;

    /// <summary>
    /// PrepararPuzle overwrites this; the star formula reads it after the grid is built.
    /// </summary>
    private int _numeroPiezas = 6;
    TiposMemory tipoMemory;

    private GameManager _gm;

    private MusicManager _mm;

    // Variables generales
    private int[,] _dimPuzle;
    /// <summary>
    /// The row of _dimPuzle chosen in FinSeleccionPiezas; exercise modes also use it in event
    /// names.
    /// </summary>
    private int _indiceDimensiones;
    /// <summary>
    /// Counts the tiles uncovered in the current attempt, from 0 to 2.
    /// </summary>
    private int _tilesDestapados;
    private int _parejasRestantes;
    private MemoryTile _anteriorDestapado;
    private MemoryTile _actualDestapado;
    /// <summary>
    /// The first tile's Nombre is cached so the second tile's can be compared with it.
    /// </summary>
    private string _nombreAnteriorDestapado;
}
