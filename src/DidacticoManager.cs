/*
 * Runs a puzzle level where a picture is cut into a grid and each cell is a tile that the player
 * turns until the right face shows. Start picks a category from the GameManager and shows its
 * first image and title. Once a grid size is chosen, FinSeleccionPiezas stores it, and
 * PrepararPuzle, run from an animation event, sets the cut counts and fills the faces of the tiles
 * whose piece count matches. Update sends taps and clicks to those tiles, which report back
 * through PosicionCorrecta and PosicionIncorrecta until all pieces are right.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DidacticoManager : LevelManager
{
    #region <SINGLETON>
    static DidacticoManager s_DidacticoManager = null;
    #endregion </SINGLETON>
    #region <DATOS>
    public TileController[] Tiles;
    public SpriteRenderer Modelo;

    /// <summary>
    /// Each row is {columns, rows} for one grid choice: index 0 gives 1x2 = 2 pieces, 1 gives 2x2 =
    /// 4, 2 gives 3x2 = 6 and 3 gives 3x3 = 9.
    /// </summary>
    int[,] _dimensiones = new int[,] {
        {1, 2},
        {2, 2},
        {3, 2},
        {3, 3}
    };

    public LayerMask _mascaraTiles;
    GameManager _gm;
    int _piezasCorrectas;
    int _piezasPuzzle;
    int _cortesH, _cortesV;
    int _indiceDimensiones;
    string _escena;

    public Color _colorPruebas;
    public Sprite _spritePruebas;
    public string _tituloPruebas;
    public Localizator Titulo;
    CategoriaSO _categoria;
    #endregion <DATOS>
    #region <REFERENCIAS>
    Animator _anim;
    Animator _animPausa;
    MusicManager _mm;
    #endregion <REFERENCIAS>
    #region <VARIABLES>
    public bool Pausando;
    #endregion <VARIABLES>

    protected override string _nombreEvento
    {
        get
        {
            string nombre = base.nombreAnaliticas;
            if(GameManager.Instance)
                nombre += "D" + _indiceDimensiones.ToString() + "N" + GameManager.Instance.Nivel.ToString() ;
            return nombre;
        }
    }

    public static DidacticoManager Instance
    {
        get { return s_DidacticoManager; }
    }
    protected override void Awake()
    {
        base.Awake();
        s_DidacticoManager = this;
    }
    void Start()
    {
        if (GameObject.Find("GameManager"))
        {
            _gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            _mm = GameObject.Find("MusicManager").GetComponent<MusicManager>();
            _categoria = _gm.Sorteo(_gm.Tematica);
            Modelo.color = _colorPruebas;
            Modelo.sprite = _categoria.Variantes[0].Imagen;
            Titulo.Localizar(_categoria.Variantes[0].Nombre);
            _anim = GetComponent<Animator>();
        }
        else
            SceneManager.LoadScene("company");
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only colliders on the tile layers within 20 units of the camera are hit; touches are
            // handled separately below, each at the moment it begins.
            if ( Physics.Raycast(ray, out hit, 20, _mascaraTiles))
            {
                TileController tile = hit.collider.GetComponent<TileController>();
                if (tile)
                    tile.ProcesarPulsacion();
            }

        }
        foreach(Touch touch in Input.touches)
        {
            if(touch.phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 20, _mascaraTiles))
                {
                    TileController tile = hit.collider.GetComponent<TileController>();
                    if (tile)
                        tile.ProcesarPulsacion();
                }
            }
        }
    }
    public void ComprobarTutorial()
    {
        _anim.SetTrigger("ElegirNivel");
    }
    public void FinSeleccionPiezas(int indice)
    {
        _jugando = true;
        _indiceDimensiones = indice;

        Analitica("Entra", 0, 0);
        _anim.SetTrigger("FinElegirNivel");
        _mm.PlayPuzzle();
    }

    /// <summary>
    /// Run from an animation event after "FinElegirNivel". It starts the timer.
    /// </summary>
    void PrepararPuzle()
    {
        _tiempoInicial = Time.time;
        // The index is clamped to 0..3 so it always selects a row of the dimensions table.
        _indiceDimensiones = Mathf.Max(0, Mathf.Min(3, _indiceDimensiones));
        _cortesH = _dimensiones[_indiceDimensiones, 0];
        _cortesV = _dimensiones[_indiceDimensiones, 1];
        _piezasPuzzle = _cortesH * _cortesV;
        foreach (TileController tile in Tiles)
        {
            if (tile.PiezasPuzzle == _piezasPuzzle)
                tile.RellenaCaras();
        }
        _anim.SetInteger("Piezas", _piezasPuzzle);
    }

    public bool PosicionCorrecta()
    {
        _mm.PlayAcierto();
        _piezasCorrectas++;
        // When the count reaches the piece total, play stops and the result screen runs half a
        // second later; the returned true tells the tile that reported last that the puzzle is
        // over.
        if(_piezasCorrectas >= _piezasPuzzle)
        {
            _jugando = false;
            _anim.SetTrigger("End");
            Invoke("PartidaTerminada", 0.5f);
        }
        return !_jugando;
    }
    public void PosicionIncorrecta()
    {
        _piezasCorrectas--;
    }
    void _cargarMenu()
    {
        SceneManager.LoadScene("menu");
    }
    public Color ObtenerColor(bool correcto = true)
    {
        return _colorPruebas;
    }
    public Sprite ObtenerForma(int pieza = 0, int cara = 0)
    {
        // cara picks the variant image, so the category needs as many variants as faces asked for;
        // RellenaCaras asks for faces 0 to 3.
        Sprite fuente = _categoria.Variantes[cara].Imagen;
        Rect rectangulo = fuente.rect;
        float paso_x = rectangulo.width / _cortesH;
        float paso_y = rectangulo.height / _cortesV;

        int columna = pieza % _cortesH;
        int fila = pieza / _cortesH;
        rectangulo.xMin += paso_x * columna;
        rectangulo.xMax = rectangulo.xMin + paso_x;
        // Pieces are numbered row by row from the top, but sprite rects grow upward, so the row is
        // flipped. In a 3x2 grid, pieza 4 gives columna 1 and fila 1, so yMin gains nothing: this
        // is the middle cell of the bottom row.
        rectangulo.yMin += paso_y * (_cortesV - fila - 1);
        rectangulo.yMax = rectangulo.yMin + paso_y;

        Sprite parte = Sprite.Create(fuente.texture, rectangulo, new Vector2(0.5f, 0.5f), 50);
        return parte;
    }
	public override void IrAMenu(string escena)
    {
        _escena = escena;
        _anim.SetTrigger("IrAEscena");

        Invoke("_cargarMenu", 1f);
    }

    public override void PartidaTerminada()
    {
        base.PartidaTerminada();
        _mm.PlayVictory();
        //Obtenemos el tiempo que hemos tardado
        float tiempo = Time.time - _tiempoInicial;
        //Calculamos los minutos y los segundos
        var minutos = Mathf.FloorToInt(tiempo / 60F);
        GameObject.Find("Minutos").GetComponent<EasyFontTextMesh>().Text = minutos.ToString();

        // For example, 65 seconds gives minutos 1 and segundos 5, shown as 05.
        var segundos = Mathf.FloorToInt(tiempo - minutos * 60);
        if (segundos < 10)
            GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text = "0" + segundos.ToString();
        else
            GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text = segundos.ToString();


        // Integer division halves the piece count, so the divisor is 3 for 2 pieces and 12 for 9;
        // at 9 pieces and 50 seconds, 50 / 12 truncates to 4, giving 6 stars. The smallest grid
        // has 2 pieces, so the divisor is never zero, and at least 1 star is always given.
        int numeroEstrellas = Mathf.Max(1, 10 - (int)(tiempo / (3 * (_piezasPuzzle / 2))));

        Analitica("Gana", Mathf.FloorToInt(tiempo), numeroEstrellas);
        GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text = numeroEstrellas.ToString();
        _gm.Estrellas += numeroEstrellas;
        _gm.OrigenDeEstrellas = 0;
    }
    public override void SetPausa(bool _pausado = true)
    {
        // _estadoPausa == true -> pausado
        if (!Pausando && _jugando)
        {
            if (_pausado)
            {
                // si no estamos pausados y nos ordenan pausa
                if (!_estadoPausa)
                {
                    Pausando = true;
                    _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                    _animPausa.SetBool("Pausa", _pausado);
                    _estadoPausa = true;
                    _mm.Pausa(true);
                    // Time is frozen only after the delay, since an Invoke scheduled with
                    // timeScale already at 0 would not run; the pause window animates first.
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
        Time.timeScale = 0;
        Pausando = false;
    }
    public bool GetPausa() { return _estadoPausa; }
    public void PlayWhoses()
    {
        _mm.PlayWhose();
    }

    public void Final()
    {
        LevelManager.Instance.IrAMenu("Menu");
        AdManager.Instance.ShowInterstitial();
    }

}
