using UnityEngine;

/// <summary>
/// A star that flies from where it was earned to the star frame in the HUD.
/// </summary>
public class EstrellaEntregada : MonoBehaviour
{
	// Componentes
	public ParticleSystem ParticulasLlegada;

	// Datos
	private Transform _marcoEstrellas;
	private Vector3 _posDestino;
	private Vector3 _posOrigen;
	private float _progreso;
	private float _variacion;
	private float _rotacion;

	// Auxiliares
	private SpriteRenderer _sr;
	private bool _volando;

	// Use this for initialization
	private void Start()
	{
		// Preparamos grafismos
		_sr = GetComponent<SpriteRenderer>();
		_sr.sortingLayerName = "FX";
		// En este caso a mano (no tengo tiempo para jugar con prefabs)
		ParticulasLlegada.GetComponent<Renderer>().sortingLayerName = "FX";
		
		// Encuentra el marco de las estrellas y pilla su posición
		_marcoEstrellas = GameObject.Find("MarcoEstrellas").transform;
		_posDestino = _marcoEstrellas.position;
		_posDestino.z = transform.position.z;

		// Valores aleatorios
		_variacion = Random.Range(-8.0f, 8.0f);
		_rotacion = Random.Range(-360.0f, 360.0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_volando)
		{
			// The flight lasts 0.5 s at a rate of 2 per second.
			_progreso = Mathf.MoveTowards(_progreso, 1.0f, Time.deltaTime * 2.0f);
			if (_progreso >= 0.99f)
			{
				_volando = false;
				_sr.enabled = false;
				ParticulasLlegada.Play();
			}
			else
			{
				// The sideways arc is _variacion*p*(1-p). It peaks at a quarter of _variacion at
				// the midpoint and is zero at both ends.
				transform.position = _posOrigen + (_posDestino - _posOrigen) * _progreso + Vector3.right * _variacion * _progreso * (1.0f - _progreso);
				transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z + Time.deltaTime * _rotacion);
			}
		}
	}
	
	// Entrega la estrella, desde donde se ganó y a su sitio en el marco de estrellas
	public void Entregar(Vector3 posicionPartida)
	{
		// Se localiza y prepara
		transform.position = posicionPartida;
		transform.localEulerAngles = Vector3.zero;
		_progreso = 0;
		// The rotation is reset to 0, so later flights do not spin.
		_rotacion = 0;
		// Punto de destino. En el marco de estrellas del HUD, en el centro de abajo
		_posDestino = _marcoEstrellas.position;
		_posDestino.z = transform.position.z;
		// Activa el sprite de la estrella (al crearse debe estar desactivado)
		_sr.enabled = true;
		_posOrigen = transform.position;
		_volando = true;
	} 

}
