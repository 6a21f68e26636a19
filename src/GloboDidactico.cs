/*
 * Drives one reusable balloon. ResetearGlobo repositions it, randomizes its speed, scale and
 * alpha, sets its color name, text and sorting orders, and re-enables its renderers and collider.
 * Until it is popped, Update moves it each frame. PincharGlobo pops it only once, hides it and
 * plays effects. Unless it is frozen or feedback is off, the pop is reported to
 * GlobosManager.Pinchado, whose answer picks the positive or negative feedback. Touching a
 * "ColliderPared" trigger pops it without a tap.
 */
using UnityEngine;

public class GloboDidactico : MonoBehaviour 
{
	private GlobosManager _globosManager;
	private Vector3 _velocidad;
	public string _color;
	public string _texto;
	/// <summary>
	/// Starts true so a balloon that was never reset neither moves nor pops.
	/// </summary>
	private bool _explotado = true;
	private bool _congelado;
	public EasyFontTextMesh textoGlobo;
	public ParticleSystem explosionGlobo;
	public Animator feedbackPositivo, feedbackNegativo;
	private SpriteRenderer _sr;
	private Collider2D _col;
	private Vector3 _pos;
	public SpriteRenderer[] brillos;
	private MusicManager _mm;

	// Use this for initialization
	void Start () 
	{
		_globosManager = GlobosManager.Instance;
		explosionGlobo.GetComponent<Renderer> ().sortingLayerName = "FX";
		// _mm is assigned only when a GameObject named "GameManager" exists.
		if (GameObject.Find ("GameManager"))
			_mm = GameObject.Find ("MusicManager").GetComponent<MusicManager> ();
	}

	void Awake()
	{
		_sr = GetComponent<SpriteRenderer> ();
		_col = GetComponent<Collider2D> ();
	}

	// Update is called once per frame
	void Update () 
	{
		if (_explotado == false) 
		{
			// Below local y -1 an extra upward push is added, scaled by the depth. At y -3,
			// multiplicador is 2, adding 10 units/s upward.
			float multiplicador = -1f - transform.localPosition.y;
			if (multiplicador > 0)
				transform.position += (_velocidad + Vector3.up * multiplicador * 5f) * Time.deltaTime;
			else 
				transform.position += _velocidad * Time.deltaTime;
		}
	}

	public void ResetearGlobo(ColorJuego color, string texto, Sprite formaGlobo, float velocidadBase, float escalaBase, Vector3 posInicial, int sortValue)
	{
		transform.position = posInicial;

		// Sideways drift stays within ±0.02 and rise speed within velocidadBase ±0.1.
		_velocidad = new Vector3 (Random.Range (-0.02f, 0.02f), Random.Range (velocidadBase - 0.1f, velocidadBase + 0.1f), 0);

		float _escala = Random.Range (escalaBase - 0.05f, escalaBase + 0.05f);
		transform.localScale = new Vector3(_escala, _escala, 1); 

		_color = color.Nombre;
		Color globoColor = color.Color;
		globoColor.a = 0.8f + Random.Range (0, 0.1f);
		_sr.color = globoColor;

		_texto = texto;
		textoGlobo.Text = texto;

		if (formaGlobo != null)
		{
			_sr.sprite = formaGlobo;
		}


		_sr.enabled = true;
		// Layering: the body gets sortValue, glow i gets sortValue+1+i and the text gets
		// sortValue+3. With sortValue 10 and two glows, that gives 10, 11, 12, then 13.
		_sr.sortingOrder = sortValue;
		for (int i = 0; i < brillos.Length; i++) 
		{
			brillos [i].enabled = true;
			brillos [i].sortingOrder = sortValue + i + 1;
		}
		textoGlobo.enabled = true;
		textoGlobo.SortingLayerOrder = sortValue + 3;
		_col.enabled = true ;

		_explotado = false;
		_congelado = false;
	}

	public void Pulsado()
	{
		PincharGlobo ();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "ColliderPared") 
		{
			// A wall pop passes pulsado false, so even a correct result triggers no positive
			// animation or success sound.
			PincharGlobo (false);
			_mm.PlayPompa ();
		}
	}

	/// <summary>
	/// Only marks the balloon; Update ignores _congelado, so it keeps moving, and its later pop
	/// skips the feedback.
	/// </summary>
	public void Congelar()
	{
		if (_explotado == false && _congelado == false) {
			_congelado = true;
		}
	}

	public void PincharGlobo(bool pulsado = true, bool feedback = true)
	{
		// The _explotado guard makes any later call a no-op until ResetearGlobo runs again.
		if (_explotado == false) 
		{
			_explotado = true;
			if (_congelado == true)
				feedback = false;

			for (int i =0;i< brillos.Length;i++)
				brillos [i].enabled = false;
			_sr.enabled = false;
			_col.enabled = false;		
			textoGlobo.Text = string.Empty;

			_mm.PlayPompa ();
			explosionGlobo.Play ();

			if (feedback) {
				if (_globosManager.Pinchado (pulsado, _texto, _color)) {
					if (pulsado)
						feedbackPositivo.SetTrigger ("Pop");
					if (pulsado)
						_mm.PlayAcierto ();
				} else {
					feedbackNegativo.SetTrigger ("Pop");
					_mm.PlayError ();
				}
			}
		}
	}
}
