/*
 * Runs a picture mosaic puzzle: it cuts the collection image into a grid sized by the chosen
 * dimension index, drops the tiles into place, then after three seconds scatters them so that no
 * tile starts on its own cell. Update turns one touch or the mouse into grab, drag and release
 * calls on a single MosaicoTile, and each tile reports back through TileColocado until none
 * remain. Completion turns the elapsed time into a star score, and pausing coordinates the pause
 * window, music and Time.timeScale.
 */
using UnityEngine;

public class MosaicoManager : LevelManager {

	/// <summary>
	/// Depth from the camera used whenever a screen point becomes a world point for grabbing or
	/// dragging, so the grab offset and later drag points agree.
	/// </summary>
	const float _distanciaCamaraArrastre = 7.52f;
	
	private static MosaicoManager s_MosaicoManager = null;
	public GameObject _prefabTile;
	public SpriteRenderer _muestra;
	private MosaicoTile [,] _tiles;
	public LayerMask _mascaraTiles;
	private int _numeroPiezas = 4;
	
	private int _numColumnas = 1;
	private int _numFilas = 1;
	
	/// <summary>
	/// Finger id of the tile being dragged, or -1 when nothing is held; the mouse path stores 0.
	/// </summary>
	private int _dedoActual = -1;

	private Animator _buddyAnimator;
	
	
	private string _escena;
	private int _indiceDimensiones;
	private float _dimensionesY;
	private float _dimensionesX;
	private GameManager _gm;
	private MusicManager _mm;
	/// <summary>
	/// Columns and rows per dimension index: index 0 is 2x2, up to index 5, which is 7x7.
	/// </summary>
	private int[,] _dimPuzle;
	private int _tilesRestantes;
	private Animator _animator;
	private Animator _animPausa;
	public bool Pausando;
	private MosaicoTile _tileArrastrado;
	
	/// <summary>
	/// Appends the dimension index and level to the base name, e.g. index 2 on level 5 adds "D2N5";
	/// without a GameManager only the base name is used.
	/// </summary>
	protected override string _nombreEvento{
		get{
			string nombre = nombreAnaliticas;
			if(GameManager.Instance){
				nombre += "D" + _indiceDimensiones + "N" + GameManager.Instance.Nivel;
			}
			return nombre;
		}
	}
	

	
	public static MosaicoManager Instance{
		get{
			return s_MosaicoManager;
		}
	}

	protected override void Awake(){
		base.Awake();
		s_MosaicoManager = this;
		_animator = GetComponent<Animator>();
	}

	private void Start(){
		_buddyAnimator = GameObject.Find("BuddyInicio").GetComponent<Animator>();
		Invoke("PasearBuddy", 0.8f);
		
		_dimPuzle = new int[,] {{2, 2}, {3, 3}, {4, 4}, {5, 5}, {6, 6}, {7, 7}};
		if(GameManager.Instance){
			_gm = GameManager.Instance;
			_mm = MusicManager.Instance;
		}else{
			// Without a GameManager there is no image or music to use, so the "company" scene
			// loads instead.
			UnityEngine.SceneManagement.SceneManager.LoadScene("company");
		}
		
	}

	void Update () {
		if(!_estadoPausa){
			if(_dedoActual >= 0){
				//hay un dedo tocando. mientras siga ahí, arrastra; si no, suéltala.
				bool arrastrar = false;
				foreach(Touch t in Input.touches){
					if(t.fingerId == _dedoActual){
						if(t.phase == TouchPhase.Moved){
							Vector3 pos = t.position;
							pos.z = _distanciaCamaraArrastre;//la distancia desde la cámara en celu: 7.52 para que sea -0.75
							Vector3 mundoTouch = Camera.main.ScreenToWorldPoint(pos);
							_tileArrastrado.Arrastrar(mundoTouch);
							arrastrar = true;
						}else if(t.phase == TouchPhase.Stationary){
							arrastrar = true;
						}
						break;
					}
				}
				if(!arrastrar && Input.GetMouseButton(0) && _dedoActual == 0){
					//alternativa de ratón
					Vector3 pos = Input.mousePosition;
					pos.z = _distanciaCamaraArrastre;//la distancia desde la cámara en celu: 7.52 para que sea -0.75
					Vector3 mundoTouch = Camera.main.ScreenToWorldPoint(pos);
					_tileArrastrado.Arrastrar(mundoTouch);
					arrastrar = true;
				}
				if(!arrastrar){
					_tileArrastrado.Soltar();
					_dedoActual = -1;
				}
			}else{
				//no había tocado ningún dedo, busca uno donde toca una pieza para dejarla arrastrar
				foreach(Touch t in Input.touches){
					if(t.phase == TouchPhase.Began){
						Ray rayo = Camera.main.ScreenPointToRay(t.position);
						RaycastHit impacto;
						// If Agarrar refuses because of the tile's current state, the id stays -1
						// and nothing is dragged.
						if(Physics.Raycast(rayo, out impacto, 20.0f, _mascaraTiles)){
							_tileArrastrado = impacto.transform.GetComponent<MosaicoTile>();
							Vector3 pos = t.position;
							pos.z = _distanciaCamaraArrastre;//la distancia desde la cámara en celu: 7.52 para que sea -0.75
							Vector3 mundoTouch = Camera.main.ScreenToWorldPoint(pos);
							_dedoActual = _tileArrastrado.Agarrar(mundoTouch) ? t.fingerId : -1;
							break;//salimos del bucle, en principio sólo se va a permitir coger un tile
						}
					}
				}
				if(Input.GetMouseButtonDown(0) && _dedoActual < 0){
					//alternativa de ratón
					Ray rayo = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit impacto;
					if(Physics.Raycast(rayo, out impacto, 20.0f, _mascaraTiles)){
						_tileArrastrado = impacto.transform.GetComponent<MosaicoTile>();
						Vector3 pos = Input.mousePosition;
						pos.z = _distanciaCamaraArrastre;
						Vector3 mundoTouch = Camera.main.ScreenToWorldPoint(pos);
						_dedoActual = _tileArrastrado.Agarrar(mundoTouch) ? 0 : -1;
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Texture y grows upwards, so row 0 takes the top strip: with 3 rows, fila 0 is offset by 2
	/// row heights. The far edges are clamped to the texture size.
	/// </summary>
	public Sprite ObtenerPorcion(Sprite _dibujo,  int _cortesV, int _cortesH, int columna, int fila){
		Rect rect = _dibujo.rect;
		float xI = rect.width / _cortesH;
		float yI = rect.height / _cortesV;
		
		rect.xMin += xI * columna;
		rect.xMax = Mathf.Min(rect.xMin + xI, _dibujo.texture.width);
		
		rect.yMin += yI * (_cortesV - fila - 1);
		rect.yMax = Mathf.Min(rect.yMin + yI, _dibujo.texture.height);
		
		Sprite trozo = Sprite.Create(_dibujo.texture, rect, new Vector2(0.5f, 0.5f), 50.0f);
		return trozo;
		
	}
	
	/// <summary>
	/// Grid height is fixed at 7.5 units and width follows the image's aspect: a 10x5 image on a
	/// 2x2 grid gives cells 3.75 high and 7.5 wide. Tiles are stored as _tiles[column, row].
	/// </summary>
	private void PrepararPuzle(){
		_tiempoInicial = Time.time;
		_numColumnas = _dimPuzle[_indiceDimensiones, 0];
		_numFilas = _dimPuzle[_indiceDimensiones, 1];
		
		Sprite imagen = _gm.TemaColeccion;
		
		float dimY = imagen.bounds.size.y;
		float dimX = imagen.bounds.size.x;
		
		_muestra.sprite = imagen;
		
		_dimensionesY = 7.5f / _numFilas;
		
		_dimensionesX = (7.5f * dimX / dimY) / _numColumnas;
		
		_numeroPiezas = _numFilas * _numColumnas;
		
		_tilesRestantes = _numeroPiezas;
		
		_tiles = new MosaicoTile[_numColumnas, _numFilas];
		Transform _padre = GameObject.Find("MosaicoPuzzle").transform;
		
		for(int i = 0; i < _numFilas; i++){
			for(int j = 0; j < _numColumnas; j++){
				GameObject nuevo = Instantiate(_prefabTile);
				nuevo.transform.parent = _padre;
				nuevo.transform.localScale = new Vector3(_dimensionesX, _dimensionesY, 1.0f);
				
				MosaicoTile _tile = nuevo.GetComponent<MosaicoTile>();
				
				Sprite _trozo = ObtenerPorcion(imagen, _numFilas, _numColumnas, j, i);
				
				_tile.ColocacionInicial(CalcularPosicion(j, i), 12.0f, _trozo, _dimensionesX, _dimensionesY);
				
				_tiles[j, i] = _tile;
			}
		}
		Invoke("Descolocar", 3.0f);
	}
	
	private void Descolocar(){
		int[,,] fin = ObtenerDescolocacion(_numColumnas, _numFilas);
		_mm.PlayCostalada();
		for(int i = 0; i < _numColumnas; i++){
			for(int j = 0; j < _numFilas; j++){
				_tiles[i, j].Descolocar(CalcularPosicion(fin[i,j,0], fin[i,j,1]));
			}
		}
	}
	
	/// <summary>
	/// Centres the grid on the parent with row 0 on top: with 3 columns of width 2, columns 0, 1
	/// and 2 sit at x -2, 0 and 2.
	/// </summary>
	private Vector3 CalcularPosicion(int columna, int fila){
		Vector3 retorno = new Vector3();
		retorno.x = (columna - ((_numColumnas - 1.0f) / 2.0f)) * _dimensionesX;
		retorno.y = ((_numFilas - 1.0f) / 2.0f - fila) * _dimensionesY;
		
		return retorno;
	}
	
	/// <summary>
	/// Each tile draws random free cells until one is not its own. If the last tile's own cell is
	/// still free when its turn comes, that cell is the only one left, so the whole attempt is
	/// retried.
	/// </summary>
	private int[,,] ObtenerDescolocacion(int columnas, int filas){
		int[,,] retorno = new int[columnas, filas, 2];
		bool mal = true;
		while(mal){
			mal = false;
			bool[,] v = new bool[columnas, filas];
			int px = 0;
			int py = 0;
			
			for(int i = 0; i < columnas; i++){
				for(int j = 0; j < columnas; j++){
					if(i == columnas - 1 && j == filas-1 && !v[i, j]){
						//es la última y no coincide
						mal = true;
						break;
					}
					do{
						px = UnityEngine.Random.Range(0, columnas);
						py = UnityEngine.Random.Range(0, filas);
					}while(v[px, py] || (px == i && py == j));
					//localiza px, py que estén libres y donde no tiene que estar el tile i, j;
					v[px, py] = true;//la marca como usada
					retorno[i, j, 0] = px;//guarda donde tiene que ir el i,j
					retorno[i, j, 1] = py;
				}
			}
			
		}
		return retorno;
	}
	
	public void CargarEscena(){
		UnityEngine.SceneManagement.SceneManager.LoadScene(_escena);
	}
	
	public void ComprobarTutorial(){
		_animator.SetTrigger("ElegirNivel");
	}
	
	
	public void PasearBuddy(){
		_buddyAnimator.SetTrigger("Pasear");
	}
	
	public override void SaltarTutorial(){
		_animator.Play("ElegirNivel", -1, 1.0f); //salta a la siguiente ventana de tutorial
		
	}
	
	
	public void FinSeleccionPiezas(int indice){
		//pasando ventana...
		_jugando = true;
		_indiceDimensiones = indice;
		Analitica("Entra", 0, 0);
		_animator.SetTrigger("FinElegirNivel");
		GameObject.Find("BuddyInicio").GetComponent<BuddyAnimations>().BuddyVolver();
		PlaySilbato();
	}



	/// <summary>
	/// The first win on a level raises the stored "memory" flag from 0 to 1. With 125 s the display
	/// shows 2 and "05". Stars use integer halving of the piece count: on 3x3, 9/2 = 4 gives a
	/// divisor of 8, so 40 s earns 10 - 5 = 5 stars, never fewer than 1.
	/// </summary>
	public override void PartidaTerminada(){
		base.PartidaTerminada();
		
		_escena = "Coleccion";
		_animator.SetTrigger("BienTotal");
		int _nivel = GameManager.Instance.Nivel;
		if(DatosJuego.GetDificultad("memory", 0, _nivel, 0) == 0){
			DatosJuego.SetDificultad("memory", 0, _nivel, 1);
		}
		float _tiempoEmpleado = Time.time - _tiempoInicial;
		
		float minutos = Mathf.FloorToInt(_tiempoEmpleado / 60);
		GameObject.Find("Minutos").GetComponent<EasyFontTextMesh>().Text = minutos.ToString();
		
		float segundos = Mathf.FloorToInt(_tiempoEmpleado - minutos * 60);
		GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text = segundos.ToString("00");
		
		int _estrellas = Mathf.Max(1, 10 - Mathf.FloorToInt(_tiempoEmpleado / (2 * (_numeroPiezas / 2))));
		Analitica("Gana", Mathf.FloorToInt(_tiempoEmpleado), _estrellas);
		GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text = _estrellas.ToString();
		_gm.Estrellas += _estrellas;
		_gm.OrigenDeEstrellas = 0; //menú
		PlayPartidaTerminada();
	}
	
	/// <summary>
	/// The one-second delay lets the "IrAEscena" animation play before loading.
	/// </summary>
	public override void IrAMenu(string escena){
		_escena = escena;
		_animator.SetTrigger("IrAEscena");
		Invoke("_cargarMenu", 1.0f);
	}
	
	private void _cargarMenu(){
		UnityEngine.SceneManagement.SceneManager.LoadScene(_escena);
	}

	public void PlayWhoses(){
		_mm.PlayWhose();
	}

	public void PlayAcierto(){
		_mm.PlayAcierto();
	}

	public void PlayError(){
		_mm.PlayError();
	}

	public void PlayPartidaTerminada(){
		_mm.PlayVictory();
	}

	public void PlaySilbato(){
		_mm.PlaySilbato();
		_mm.PlayPuzzle();
	}

	/// <summary>
	/// Clearing _jugando at once makes SetPausa refuse during the one-second wait before the
	/// finish.
	/// </summary>
	public void TileColocado(){
		_tilesRestantes--;
		PlayAcierto();
		if(_tilesRestantes <= 0){
			_jugando = false;
			Invoke("PartidaTerminada", 1.0f);
		}
	}

	/// <summary>
	/// Pausando blocks calls during the 0.4 s transition. The time scale drops to 0 only in
	/// _pausarFin, because Invoke runs on scaled time and would not fire otherwise. On resume the
	/// scale is restored first and _estadoPausa clears 0.2 s later, so Update ignores input
	/// briefly.
	/// </summary>
	public override void SetPausa(bool _pausado = true){
		if(Pausando || !_jugando)return;
		if(_pausado){
			if(!_estadoPausa){
				Pausando = true;
				_animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
				_animPausa.SetBool("Pausa", _pausado);
				_estadoPausa = true;
				_mm.Pausa(true);
				Invoke("_pausarFin", 0.4f);
			}
		}else{
			_animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
			_animPausa.SetBool("Pausa", _pausado);
			Time.timeScale = 1;
			Invoke("_permitirDestape", 0.2f);
			_mm.Pausa(false);
		}
	}

	private void _pausarFin(){
		Time.timeScale = 0;
		Pausando = false;
	}

	private void _permitirDestape(){
		_estadoPausa = false;
	}

	public void Final(){
		LevelManager.Instance.IrAMenu("Menu");
		AdManager.Instance.ShowInterstitial();
	}
		
}
