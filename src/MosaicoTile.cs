using UnityEngine;

public class MosaicoTile : MonoBehaviour {
	/// <summary>
	/// Only Posado, Volando, or Rebotando toward Posado accept a grab; other states refuse.
	/// </summary>
	private enum EstadoTile {Inicial, Colocando, Colocado, Descolocando, Posado, Arrastrando, Volando, Rebotando};
	
	public SpriteRenderer _cara;
	public Animator _feedbackPositivo;
	public LayerMask _mascaraTiles;
	private Vector3 _posCorrecta = Vector3.zero;
	private Vector2 _margenCelda = Vector2.zero;
	private EstadoTile _estado;
	private EstadoTile _proximoEstado; //para las animaciones intermedias como el rebote al terminar de colocar
	private Vector3 _posInicial = Vector3.zero; //para cualquier movimiento
	private Vector3 _posFinal = Vector3.zero; //para cualquier movimiento
	private Vector3 _posEstatica = Vector3.zero;
	public Vector3 _posEstaticaAnterior = Vector3.zero;
	private float _progresoEfecto;
	
	private const float _velocidadColocacion = 1.5f;
	private float _angulo;//para girar en LookAt
	private Vector3 _rotation = Vector3.zero;//para girar en sí
	
	
	private float _escalaNormal;
	private const float _velocidadRebote = 2.0f;
	private float _progresoRebote;
	private float _amplitudRebote; //para que delaten botes diferentes
	private Vector3 _anguloRebote; //para que delaten botes diferentes
	
	private const float _velocidadDescoloque = 1.0f;
	private Vector3 _picoDescoloque;
	private const float _ascensoDescoloque = 0.25f;//tiempo en subir respecto al desplazamiento lineal para que el pico sea agudo
	private Vector3 _anguloPicoDescoloque;
	private Vector3 _anguloFinalDescoloque;
	
	private Vector3 _posicionArrastre = Vector3.zero;
	private Vector3 _offsetArrastre = Vector3.zero;
	private const float _alturaArrastre = -0.25f;
	private Vector3 _posPadre = Vector3.zero;
	private float _alturaInicial;
	
	
	private const float _alturaRetorno = -0.11f;
	private const float _alturaAterrizaje = -1.5f;
	private float _alturaVuelo;	
	private float _velocidadVuelo = 2.0f;
	private Vector3 _posicionVuelo = Vector3.zero;

	private Color _colorInicial = Color.white;
	private Color _colorFinal = Color.gray;
	private Color _nuestroGris;
	private MusicManager _mm;
		
	/// <summary>
	/// A tile counts as solved when its resting target lies inside its own cell, not where it is
	/// drawn right now.
	/// </summary>
	public bool Resuelta{
		get{
			return ComprobarPosicion(_posEstatica);
		}
	}
	
	private void Start() {
		_mm = MusicManager.Instance;
		_posPadre = transform.parent.position;
		_nuestroGris = new Color(0.75f, 0.75f, 0.75f);
		
	}
	
	private void Update () {
		if(_estado == EstadoTile.Rebotando){
			_progresoRebote += Time.deltaTime * _velocidadRebote;
			if(_progresoRebote > 0.99f){
				_progresoRebote = 1.0f;
				_estado = _proximoEstado;
			}
			
			// Bounce lift peaks at a quarter and three quarters of the progress and fades as
			// progress reaches 1; random amplitude keeps tiles from bouncing in sync.
			transform.localPosition = _posFinal + Vector3.back * (_ascensoDescoloque - Mathf.Abs(Mathf.Abs(_progresoRebote-0.5f) - _ascensoDescoloque)) * 4.0f * _amplitudRebote * (1.0f - _progresoRebote);
			transform.eulerAngles = _anguloRebote * (2.0f*(0.5f - Mathf.Abs(Mathf.Min(1.0f, _progresoRebote*2.0f) - 0.5f)));
		}else if(_estado == EstadoTile.Colocando){
			_progresoEfecto += _velocidadColocacion * Time.deltaTime;
			if(_progresoEfecto > 0.99f){
				_progresoEfecto = 1.0f;
				_proximoEstado = EstadoTile.Colocado;
				IniciarRebote();
			}
			_angulo = 30.0f * (1.0f - _progresoEfecto);
			_rotation.x =_angulo;
			_rotation.z =_angulo;
			transform.eulerAngles = _rotation;
			
			
			transform.localPosition = Vector3.Slerp(_posInicial, _posFinal, _progresoEfecto);
		}else if(_estado == EstadoTile.Descolocando){
			_progresoEfecto += _velocidadDescoloque * Time.deltaTime;
			if(_progresoEfecto < _ascensoDescoloque){
				float progElevacion = _progresoEfecto / _ascensoDescoloque;
				transform.localPosition = Vector3.Lerp(_posInicial, _picoDescoloque, progElevacion);
				_rotation = Vector3.zero + _anguloPicoDescoloque * progElevacion;
				
			}else{
				if(_progresoEfecto > 0.99f){
					_progresoEfecto = 1.0f;
					_proximoEstado = EstadoTile.Posado;
					// Misplaced tiles are drawn at 98 % so the grid shows gaps until they are
					// solved.
					_cara.transform.localScale = new Vector3(_escalaNormal * 0.98f, _escalaNormal * 0.98f, 1.0f);
					IniciarRebote();
				}
				// The fall phase covers progress 0.25 to 1, so dividing by 0.75 maps it onto 0..1
				// for colour, position and spin.
				float progColor = (_progresoEfecto - _ascensoDescoloque) / 0.75f;
				_cara.color = Color.Lerp(Color.white, _nuestroGris, progColor);
				transform.localPosition = _picoDescoloque + (_posFinal - _picoDescoloque) * progColor;
				_rotation = _anguloPicoDescoloque + (_anguloFinalDescoloque - _anguloPicoDescoloque) * progColor;
			}
			transform.eulerAngles = _rotation;
		}else if(_estado== EstadoTile.Arrastrando){
			//ha de seguir la posición del dedo, que le he indicado arriba al confirmar el agarre
			_cara.color = Color.Lerp(_nuestroGris, Color.white, _progresoEfecto);
			
			
			
			_posicionArrastre.z = Mathf.MoveTowards(_posicionArrastre.z, _alturaArrastre, 3.0f * Time.deltaTime);
			
			transform.localPosition = _posicionArrastre;
			
			transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, Vector3.zero, Time.deltaTime * 90.0f);
		}else if(_estado == EstadoTile.Volando){
			//ya ha soltado el dedo, está andando hasta su posición final
			_progresoEfecto += _velocidadVuelo * Time.deltaTime;
			if(_progresoEfecto > 0.99f){
				_progresoEfecto = 1.0f;
				bool ocupada = false;//si la casilla está ocupada al final de nuestro camino
				// Arriving inside its own cell counts as placed and tells the manager exactly once
				// per arrival.
				if(ComprobarPosicion(transform.localPosition)){
					//uhuu! nuestra casilla está vacía, nos posamos con cwc
					_proximoEstado = EstadoTile.Colocado;
					_cara.color = Color.white;
					_feedbackPositivo.SetTrigger("Pop");
					MosaicoManager.Instance.TileColocado();
					
					
					_cara.transform.localScale = new Vector3(_escalaNormal, _escalaNormal, 1.0f);
					IniciarRebote();
				}else{
					//mira a ver si ahí posada hay otra pieza
					RaycastHit[] cerca = Physics.RaycastAll(transform.position + Vector3.back * 2.0f, Vector3.forward, 3.0f, _mascaraTiles);
					foreach(RaycastHit impacto in cerca){
						MosaicoTile otro = impacto.transform.GetComponent<MosaicoTile>();
						if(otro && otro != this && otro.Resuelta){
							ocupada = true;
							Volar(otro._posEstaticaAnterior);
							break;
						}
					}
					if(!ocupada){
						//ahí no hay na', te quedas donde estabas, que ya estas apañá
						_proximoEstado = EstadoTile.Posado;
						
						_cara.transform.localScale = new Vector3(_escalaNormal * 0.98f, _escalaNormal * 0.98f, 1.0f);
						
						IniciarRebote();
					}
				}
			}
			
			//posicion curvada hacia arriba, como si le diera miedo a la otra pieza que le está invitando a entrar
			float proporcion = 0.0f;
			// Flight runs in three parts: rise for the first 10 %, cross in x/y until 60 %, then
			// dip to landing height and settle at z 0.
			if(_progresoEfecto < 0.1f){
				//sube hacia la posición en z de vuelo
				proporcion = _progresoEfecto * 10.0f;
				_posicionVuelo = _posInicial;
				_posicionVuelo.z = Mathf.Lerp(_posInicial.z, _alturaVuelo, proporcion);
			}else if(_progresoEfecto < 0.6f){
				//hacia el final en (x, y), slerp hasta aterrizaje y ya en liso
				proporcion = (_progresoEfecto - 0.1f) / 0.5f;
				_posicionVuelo = Vector3.Lerp(_posInicial, _posFinal, proporcion);
				_posicionVuelo.z = _alturaVuelo;
			}else{
				//vuelan casi a ojo
				proporcion = (_progresoEfecto - 0.6f) / 0.4f;
				_posicionVuelo = _posFinal;
				if(proporcion < 0.5f){
					_posicionVuelo.z = Mathf.Lerp(_alturaVuelo, _alturaAterrizaje, proporcion * 2.0f);
				}else{
					_posicionVuelo.z = Mathf.Lerp(_alturaAterrizaje, 0.0f, (proporcion - 0.5f) * 2.0f);
				}

				_cara.color = Color.Lerp(_colorInicial, _colorFinal, proporcion);
			}
			transform.localPosition = _posicionVuelo;
		}
	}
	
	private void IniciarRebote(){
		_mm.PlayCoco();
		_progresoRebote = 0.0f;
		// Sorting order 1 for resting tiles, 2 for returning ones, 3 for held or correctly landing
		// ones, so the moving tile draws on top.
		CambiarSorting(1);//al posarse para que los dibujos no se tapen unos a otros
		
		_estado = EstadoTile.Rebotando;
		_amplitudRebote = 0.3f + 0.8f * UnityEngine.Random.value;
		_anguloRebote = new Vector3(UnityEngine.Random.value * 15.0f, UnityEngine.Random.value * 15.0f, UnityEngine.Random.value * 10.0f);
	}
	
	public void ColocacionInicial(Vector3 pos, float dist, Sprite imagen, float ancho, float alto){
		//pos es a donde tendría que ir la pieza si me dan un tiro de despiste
		//dist es la distancia desde la que cae
		_posCorrecta = pos;
		_margenCelda.x = ancho / 2.0f;
		_margenCelda.y = alto / 2.0f;
		_posInicial = pos + Vector3.down * dist;
		transform.localPosition = _posInicial;
		
		_cara.sprite = imagen;
		//calculamos la escala convirtiendo la dimensión de la cara a un renderer... creo que si fuera un prefab o algo me daria el tamaño máximo entre todos los dibujos... ahora daria el tamaño de su dibujo
		_escalaNormal = ancho / _cara.bounds.size.x;//para que sea así siempre
		_cara.transform.localScale = new Vector3(_escalaNormal, _escalaNormal, 1.0f);
		_posFinal = _posCorrecta; //para la animación de delay
		_progresoEfecto = 0.0f;
		
		ComienzaColocacion();
	}
	
	public void Descolocar(Vector3 pos){
		_progresoEfecto = 0.0f;
		_posInicial = transform.localPosition;
		_picoDescoloque = _posInicial + Vector3.back * UnityEngine.Random.Range(2.0f, 5.0f);
		_anguloPicoDescoloque = new Vector3(UnityEngine.Random.Range(-15.0f, 15.0f), UnityEngine.Random.Range(-15.0f, 15.0f), UnityEngine.Random.Range(-15.0f, 15.0f));
		// Each final spin axis is -360, 0 or 360 degrees, so tiles end square after tumbling.
		_anguloFinalDescoloque = new Vector3(360.0f * UnityEngine.Random.Range(-1, 2), 360.0f * UnityEngine.Random.Range(-1, 2), 360.0f * UnityEngine.Random.Range(-1, 2));
		_estado = EstadoTile.Descolocando;
		_rotation = transform.eulerAngles;
		_posFinal = pos;
		// The shuffle target becomes the resting spot that a failed drop returns to.
		_posEstatica = _posFinal;//me sirve para que cuando el buddy me cambie de sitio tenga una referencia...
	}
	
	public bool Agarrar(Vector3 pos){
		bool agarre = false;
		if(_estado == EstadoTile.Posado || (_estado == EstadoTile.Rebotando && _proximoEstado == EstadoTile.Posado) || (_estado == EstadoTile.Volando)){
			_mm.PlayWhose();
			
			_progresoEfecto = 0.0f;
			CambiarSorting(3);//al arrastrar para que se vea por encima de todas... tal como se comporta la alineación creciente de elementos en ui
			// Keeps the grab point under the finger; the depth part is dropped so dragging does
			// not push the tile through the camera plane.
			_offsetArrastre = pos - transform.position;
			_offsetArrastre.z = 0.0f;//o se va a la su mecaguentoi
			_posicionArrastre = transform.localPosition;
			//desde que empieza hasta que suelta tiene que seguir a su posición en pantalla
			_estado = EstadoTile.Arrastrando;//se pone en modo Agarrado mientras el toque del dedo siga enlazado
			agarre = true;
		}
		return agarre;
	}
	
	public void Arrastrar(Vector3 pos){
		if(_estado == EstadoTile.Arrastrando){
			// Finger world position is turned into parent-local space using the parent position
			// stored at Start.
			pos = pos - _posPadre - _offsetArrastre;
			_posicionArrastre.x = pos.x;
			_posicionArrastre.y = pos.y;
			
		}
	}
	
	public void Soltar(){
		if(_estado == EstadoTile.Arrastrando){
			//comprueba la posición en la que estamos, y si hay alguno ya ahí, le hace irse a nuestra posición anterior...
			//o puede que mejor EstadoVolando con la posición correcta objetivo, y loso desplazamientos y que al final del desplazamiento decida si se puede quedar o si hay alguna otra pieza donde le toca estar y se vuelve
			Vector3 pos = transform.localPosition;
			// A drop inside its own cell snaps to the exact cell and swaps any tile found there
			// back to this tile's old resting spot; any other drop returns the tile with an error
			// sound.
			if(ComprobarPosicion(pos)){
				//hay uno donde nos hemos colocado. lo mandamos a nuestra posición anterior. en principio lo ideal es que tuvieran las posiciones invertidas, pero lo pongo así en previsión de que el cálculo de posiciones de un puzle hecho con muchas casillas diera más imprecisos que el de uno hecho con ocho casillas, que creo que es en el que he pensado primero
				
				_posFinal = _posCorrecta;
				
				RaycastHit[] cerca = Physics.RaycastAll(transform.position + Vector3.back * 2.0f, Vector3.forward, 3.0f, _mascaraTiles);
				foreach(RaycastHit impacto in cerca){
					MosaicoTile otro = impacto.transform.GetComponent<MosaicoTile>();
					if(otro && otro != this){
						otro.Volar(_posEstatica);
						break;
					}
				}
				Volar(_posCorrecta);
				
			}else{
				//nos quedamos donde estabamos, hacemos el mismo movimiento aunque quedaremos en la misma posición... es sotener y volar a la posición en la que estabamos
				Volar(_posEstatica);
				MosaicoManager.Instance.PlayError();
			}
		}
	}
	
	public void Volar(Vector3 _nuevaPosicion){
		//siempre vienen de soltar, con posición valida o vuelta a la posición estática en una que no es válida, comprueba la nueva posición
		//si en la nueva posición estática está OK poner el sortingOrder como al empezar a arrastrar (el tercero) porque va en su favor que le des, y si no pos como los posados (el segundo)
		bool enSuCasilla = ComprobarPosicion(_nuevaPosicion);
		int sorting = enSuCasilla ? 3 : 2;
		CambiarSorting(sorting);//al volar al final cuando se posa que vuelva a los demás a no taparlos al sobraponerlo
		_progresoEfecto = 0.0f;
		
		_colorInicial = _cara.color;
		_colorFinal = enSuCasilla ? Color.white : _nuestroGris;
		
		_alturaVuelo = enSuCasilla ? _alturaAterrizaje : _alturaRetorno;
		
		_posInicial = transform.localPosition;
		// The previous resting spot is kept so a tile bumped from a solved cell can be sent back
		// there.
		_posEstaticaAnterior = _posEstatica;
		_posEstatica = _nuevaPosicion;
		_posFinal = _posEstatica;
		_estado = EstadoTile.Volando;
	}
	
	/// <summary>
	/// Hit test against half the cell size on each axis, so the drop must lie within the cell
	/// itself.
	/// </summary>
	private bool ComprobarPosicion(Vector3 posActual){
		return (Mathf.Abs(posActual.x - _posCorrecta.x) < _margenCelda.x && Mathf.Abs(posActual.y - _posCorrecta.y) < _margenCelda.y);
	}
	
	private void CambiarSorting(int sortingOrder){
		SpriteRenderer[] porciones = GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer sr in porciones){
			sr.sortingOrder = sortingOrder;
		}
	}
	
	private void ComienzaColocacion(){
		_estado = EstadoTile.Colocando;
	}
	
}
