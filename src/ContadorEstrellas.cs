/*
 * HUD star counter, reached through the static Instance set in Awake. Entregar sets GameManager's
 * delivered count to its current total and sends one child EstrellaEntregada flying for each new
 * star. After 0.5 s, IniciarCuenta starts a chain of Invokes that raises the shown number by one
 * every 0.1 s while the text turns green and the counter pulses. FinalizarCuenta restores white
 * text 1.5 s after the shown number reaches the total.
 */
using UnityEngine;

public class ContadorEstrellas : MonoBehaviour
{
	// Componentes
	public EasyFontTextMesh TextoNumeroEstrellas;
	public ParticleSystem Celebracion;

	// Datos
	private int _estrellasMostradas;
	private int _estrellasDefinitivas;
	private bool _palpito;
	private float _tiempoPalpito;
	private Vector3 _escalaNormal;
	private GameManager _gm;
	private EstrellaEntregada[] _estrellas;
	
	// Instancia estática
	private static ContadorEstrellas s_contadorEstrellas = null;
	
	public static ContadorEstrellas Instance
	{
		get { return s_contadorEstrellas; }
	}

	void Awake()
	{
		s_contadorEstrellas = this;
		_estrellas = GetComponentsInChildren<EstrellaEntregada>();
	}

	// Use this for initialization
	private void Start()
	{
		TextoNumeroEstrellas = gameObject.GetComponentInChildren<EasyFontTextMesh>();
		_escalaNormal = transform.localScale;
		Celebracion.GetComponent<Renderer>().sortingLayerName = "FX";
		
		_gm = GameManager.Instance;
		if (_gm)
		{
			// Ponemos la cuenta al número de estrellas actuales
			_estrellasDefinitivas = _gm.EstrellasEntregadas;
			_estrellasMostradas = _estrellasDefinitivas;
			TextoNumeroEstrellas.Text = _estrellasDefinitivas.ToString();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_palpito)
		{
			_tiempoPalpito += Time.deltaTime;
			if (_tiempoPalpito >= 0.5f)
			{
				_tiempoPalpito = 0;
				transform.localScale = _escalaNormal;
				_palpito = false;
			}
			else
			{
				// The scale peaks at 1.25 at 0.25 s and is 1.0 at 0 s and 0.5 s; at 0.1 s the
				// factor is 1.25 - 0.15 = 1.1.
				transform.localScale = _escalaNormal * (1.25f - Mathf.Abs(_tiempoPalpito - 0.25f));
			}
		}
	}
	
	// Entrega de estrellas. Las animaciones y el conteo
	public void Entregar(Vector3 posicionPartida)
	{
		_estrellasDefinitivas = _gm.Estrellas;
		_gm.EstrellasEntregadas = _estrellasDefinitivas;

		int n = _estrellasDefinitivas - _estrellasMostradas;
		// No more stars fly than there are child stars, but the shown number still climbs all the
		// way to the full total.
		if (n > _estrellas.Length)
		{
			n = _estrellas.Length;
		}
		
		for (int i = 0; i < n; ++i)
		{
			_estrellas[i].Entregar(posicionPartida);
		}
		
		Invoke("IniciarCuenta", 0.5f);
	}
	
	private void IniciarCuenta()
	{
		if (_estrellasDefinitivas > _estrellasMostradas)
		{
			TextoNumeroEstrellas.FontColorTop = Color.green;
			Celebracion.Play();
			if (!_palpito)
			{
				_tiempoPalpito = 0;
				transform.localScale = _escalaNormal;
				_palpito = true;
			}

			Invoke("ActualizarCuenta", 0.1f);
		}
	}
	
	private void ActualizarCuenta()
	{
		if (_estrellasMostradas < _estrellasDefinitivas)
		{
			_estrellasMostradas++;
			TextoNumeroEstrellas.Text = _estrellasMostradas.ToString();
			Invoke("ActualizarCuenta", 0.1f);
		}
		else
		{
			Invoke("FinalizarCuenta", 1.5f);
		}
	}
	
	private void FinalizarCuenta()
	{
		TextoNumeroEstrellas.FontColorTop = Color.white;
	}
}
