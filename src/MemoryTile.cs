using UnityEngine;

/// <summary>
/// Card of the memory board. It moves through Inicial, Colocando, Tapado, Destapando, Destapado,
/// Tapando and Resuelto, and Update animates each transition.
/// </summary>
public class MemoryTile : MonoBehaviour 
{
	/*--------------------+
	|  MÉTODOS DE MONOOBJ |
	+--------------------*/

    private void Start()
    {
		
		_manager = MemoryManager.Instance;
    }
	
	private void Update()
	{
		// Provisional:
		if (_estado == EstadoTile.Colocando)
		{
			_progresoEfecto += _velocidadColocacion * Time.deltaTime;
			// The 0.99 threshold snaps progress to exactly 1, so the card lands on its final
			// position instead of overshooting.
			if (_progresoEfecto > 0.99f)
			{
				_progresoEfecto = 1.0f;
				_estado = EstadoTile.Tapado;
			}
			transform.localPosition = Vector3.Lerp(_posInicial, _posEstatica, _progresoEfecto);
		}
		else if (_estado == EstadoTile.Destapando)
		{
			_progresoEfecto += _velocidadDestapar * Time.deltaTime;
			if (_progresoEfecto > 0.99f)
			{
				_progresoEfecto = 1.0f;
				_estado = EstadoTile.Destapado;
			}
			
			// Uncovering rotates from 0 to 180 degrees on Y. At speed 4 this takes about a quarter
			// of a second.
			_angulo.y = 180.0f * _progresoEfecto;
			transform.eulerAngles = _angulo;
			if (_estado == EstadoTile.Destapado)
			{
				// This runs in the same frame the state becomes Destapado, so the manager is told
				// exactly once per uncovering.
				_manager.IndicarDestape(this);
			}
		}
		else if (_estado == EstadoTile.Tapando)
		{
			_progresoEfecto += _velocidadTapar * Time.deltaTime;
			if (_progresoEfecto > 0.99f)
			{
				_progresoEfecto = 1.0f;
				_estado = EstadoTile.Tapado;
			}
			
			// Covering continues from 180 to 360 degrees rather than turning back. 360 shows the
			// same face as 0.
			_angulo.y = 180.0f * ( 1.0f + _progresoEfecto );
			transform.eulerAngles = _angulo;
		}
	}

	/*------------+
	|  PROPIEDAD |
	+------------*/

	// Nombre de la cara
	public string Nombre
	{
		get { return _nombre; }
	}

	/*-------------+
	|  CONTROLES
	+-------------*/

	// Se actualiza el sprite y se ajusta la escala para que mida 1x1 unidades

	public void ColocacionInicial(Vector3 pos, float dist, VarianteSO cara, Sprite dorso)
	{
		// Picamos posiciones anterior y final
		Vector3 pos2D = Random.insideUnitCircle.normalized;
		// Z is set after the 2D direction is taken, and the vector is normalized again. The
		// resulting offset is therefore slightly out of the board plane, with length dist.
		pos2D.z = -0.3f;
		_posInicial = pos + pos2D.normalized * dist;
		transform.localPosition = _posInicial;

		// Cambiamos imágenes
		Vector3 escala = Vector3.one;
		// Dorso
		if (_dorso != null)
		{
			_dorso.sprite = dorso;
			// These scales make the back measure 1x1 units whatever the sprite size. For example,
			// a 2-unit-wide sprite gets a scale of 0.5.
			escala.x = 1 / dorso.bounds.size.x;
			escala.y = 1 / dorso.bounds.size.y;
			_dorso.transform.localScale = escala;
		}
		// Cara
		_nombre = cara.Nombre;
		_cara.sprite = cara.Imagen;
		// The face is scaled to 0.9 units, so it sits inside the 1-unit back.
		escala.x = 0.9f / cara.Imagen.bounds.size.x;
		escala.y = 0.9f / cara.Imagen.bounds.size.y;
		_cara.transform.localScale = escala;
		
		// Posicionamos y preparamos
		_posEstatica = pos;
		_progresoEfecto = 0.0f;
		// Each card starts sliding after a random delay between 0 and 1 second. Until then it
		// stays in Inicial and ignores Destapar.
		Invoke("ComienzaColocacion", Random.value);
		// Cambiamos el estado al final de la función de callback
	}

	
	/// <summary>
	/// Overload for sum and subtraction cards. The texts replace the sprites, and the name that
	/// pairs is set to the result.
	/// </summary>
	public void ColocacionInicial(Vector3 pos, float dist, string cara, string dorso, string resultado)
	{
		// Suma y Resta
		// Picamos posiciones anterior y final
		Vector3 pos2D = Random.insideUnitCircle.normalized;
		pos2D.z = -0.3f;
		_posInicial = pos + pos2D.normalized * dist;
		transform.localPosition = _posInicial;
		// Cambiamos imágenes
		Vector3 escala = Vector3.one;
		// Cara y dorso
		if (_textoDorso != null)
		{
			_textoDorso.gameObject.SetActive(true);
			_textoDorso.Text = dorso;
		}
		// Cara
		_nombre = resultado;
		if (_textoCara != null)
		{
			_textoCara.gameObject.SetActive(true);
			_textoCara.Text = cara;
		}
		
		// Posicionamos y preparamos
		_posEstatica = pos;
		_progresoEfecto = 0.0f;
		Invoke("ComienzaColocacion", Random.value);
		// Cambiamos el estado al final de la función de callback
	}
	
	// Respectivamente comienzo de la colocación y del cambio de estado
	void ComienzaColocacion()
	{
		_estado = EstadoTile.Colocando;
	}

	// Orden de destapado. Devuelve true si se ha podido destapar, false si no
	public bool Destapar()
	{
		bool destapando = false;
		if (_estado == EstadoTile.Tapado)
		{
			destapando = true;
			_angulo = Vector3.zero;
			_progresoEfecto = 0.0f;
			_estado = EstadoTile.Destapando;
		}
		return destapando;
	}

	// Orden de tapado. Devuelve true si se ha podido tapar, false si no
	public bool Tapar()
	{
		bool tapando = false;
		if (_estado == EstadoTile.Destapado)
		{
			tapando = true;
			_angulo = new Vector3(0, 180, 0);
			_progresoEfecto = 0.0f;
			_estado = EstadoTile.Tapando;
		}
		return tapando;
	}

	// Indicamos que el tile está resuelto
	public void Resuelto()
	{
		_estado = EstadoTile.Resuelto;
		_tickVerde.SetTrigger("Pop");
	}

	private enum EstadoTile:int
	{
		Inicial,		// Estado inicial :)
		Colocando,		// Mientras se anima la colocación al inicio del test
		Destapando,		// En proceso de destapado
		Tapando,		// En proceso de tapado
		Destapado,		// En estado destapado
		Tapado,			// El normal
		Resuelto		// Marcado como correcto
	}
	
	/*-------------+
	|  ATRIBUTOS
	+-------------*/

	private	EstadoTile _estado;		// Estado actual
	
	private	float _progresoEfecto;	// Auxiliar de desplazamiento
	
	private Vector3 _posInicial = Vector3.zero;		// Auxiliar col. inicial
	private Vector3 _posEstatica = Vector3.zero;	// Auxiliar col. inicial
	private const float _velocidadColocacion = 1.5f;// Auxiliar col. inicial
	private Vector3 _angulo;						// Manejo rotación
	
	private const float _velocidadDestapar = 4.0f;	// Velocidad de desplazamiento
	private const float _velocidadTapar = 5.0f;		// Velocidad de desplazamiento
	
	public SpriteRenderer _dorso;					// Dorso
	public SpriteRenderer _cara;					// Cara
	public EasyFontTextMesh _textoDorso;			// Dorso de suma y resta
	public EasyFontTextMesh _textoCara;				// Cara de suma y resta
	public Animator _tickVerde;						// Animación al acertar
	
	private string _nombre;							// Nombre de la cara, acceso
	private MemoryManager _manager;					// Manager del juego, acceso
}
