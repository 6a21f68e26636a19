/*
 * Drives the cutscene scene. Start looks up the animated figures by name, and the public methods
 * turn their Animator and MovimientoElementosMenu components on or off, launch the jumps of three
 * characters, play a whistle through MusicManager, and leave for the Menu scene. Awake sets the
 * singleton with no duplicate check, so the last instance awakened wins. Every method except
 * CargarMenu needs the objects found in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CinematicaManager : MonoBehaviour {


	private static CinematicaManager s_cinematicaManager = null;

	// Objetos de animales Menu
	private GameObject _leonCinematica;
	private GameObject _perroCinematica;
	private GameObject _cerdoCinematica;
	private GameObject _avionCinematica;
	private GameObject _gatoCinematica;
	private GameObject _cocheCinematica;
	private GameObject Buddy;

	// Gamemanager -salir y volver a cargar
	private GameManager _gm;

	// MusicManager para iluminar Buddy con el silbato
	private MusicManager _mm;

	private GameObject _ray;
	private GameObject _leo;
	private GameObject _dan;
	
	public static CinematicaManager Instance
	{
		get
		{
			return s_cinematicaManager;
		}
	}
	
	void Awake()
	{
		s_cinematicaManager = this;
	}
	
	// Use this for initialization
	void Start () {

		// When a GameManager object is present, a MusicManager object must also exist, or the
		// GetComponent call on its null result throws. Setting DatosJuego.Cinematica records that
		// the cutscene was reached, and AdManager reads that flag to choose the first interstitial
		// delay.
		if (GameObject.Find ("GameManager")) {

			// Guardamos gamemanager
			_gm = GameObject.Find ("GameManager").GetComponent <GameManager> ();
			_mm = GameObject.Find ("MusicManager").GetComponent <MusicManager>();
			DatosJuego.Cinematica = true;
		} else {
			// The scene load takes effect later, so the lookups below still run while _gm and _mm
			// stay null.
			SceneManager.LoadScene ("company");
		}

		_leonCinematica = GameObject.Find ("leonMenu");
		_perroCinematica = GameObject.Find ("perroMenu");
		_cerdoCinematica = GameObject.Find("cerdoMenu");
		_avionCinematica = GameObject.Find ("avionMenu");
		_gatoCinematica = GameObject.Find ("gatoMenu");
		_cocheCinematica = GameObject.Find ("cocheMenu");

		_ray = GameObject.Find ("RayPrimo");
		_leo = GameObject.Find ("LeoPrimo");
		_dan = GameObject.Find ("DanPrimo");
		Buddy = GameObject.Find ("BuddyColegio");

	}

	/// <summary>
	/// If any of these seven named objects was not found in Start, this throws a
	/// NullReferenceException.
	/// </summary>
	public void ActivarAnimalesBuddy()
	{
		_leonCinematica.GetComponent<Animator> ().enabled = true;
		_perroCinematica.GetComponent<Animator> ().enabled = true;
		_cerdoCinematica.GetComponent<Animator> ().enabled = true;
		_avionCinematica.GetComponent<Animator> ().enabled = true;
		_gatoCinematica.GetComponent<Animator> ().enabled = true;
		_cocheCinematica.GetComponent<Animator> ().enabled = true;
		
		_leonCinematica.GetComponent<MovimientoElementosMenu> ().enabled = true;
		_perroCinematica.GetComponent<MovimientoElementosMenu> ().enabled = true;
		_cerdoCinematica.GetComponent<MovimientoElementosMenu> ().enabled = true;
		_avionCinematica.GetComponent<MovimientoElementosMenu> ().enabled = true;
		_gatoCinematica.GetComponent<MovimientoElementosMenu> ().enabled = true;
		_cocheCinematica.GetComponent<MovimientoElementosMenu> ().enabled = true;
		
		Buddy.GetComponent<Animator> ().enabled = true;

	}

	public void DesactivarAnimalesBuddy()
	{
		_leonCinematica.GetComponent<Animator> ().enabled = false;
		_perroCinematica.GetComponent<Animator> ().enabled = false;
		_cerdoCinematica.GetComponent<Animator> ().enabled = false;
		_avionCinematica.GetComponent<Animator> ().enabled = false;
		_gatoCinematica.GetComponent<Animator> ().enabled = false;
		_cocheCinematica.GetComponent<Animator> ().enabled = false;
		
		_leonCinematica.GetComponent<MovimientoElementosMenu> ().enabled = false;
		_perroCinematica.GetComponent<MovimientoElementosMenu> ().enabled = false;
		_cerdoCinematica.GetComponent<MovimientoElementosMenu> ().enabled = false;
		_avionCinematica.GetComponent<MovimientoElementosMenu> ().enabled = false;
		_gatoCinematica.GetComponent<MovimientoElementosMenu> ().enabled = false;
		_cocheCinematica.GetComponent<MovimientoElementosMenu> ().enabled = false;
		
		Buddy.GetComponent<Animator> ().enabled = false;

	}

	/// <summary>
	/// Each character is sent straight into its jump state on layer 0 at a different normalized
	/// time (0.7, 0.8 and 0.65 of the clip), so the three jumps start out of step.
	/// </summary>
	public void ActivarMalos()
	{
		_ray.GetComponent<Animator> ().enabled = true;
		_leo.GetComponent<Animator> ().enabled = true;
		_dan.GetComponent<Animator> ().enabled = true;

		//Lanzar salto
		_ray.GetComponent<Animator> ().SetTrigger ("ActivarSalto");
		_ray.GetComponent<Animator> ().Play ("BuddySalto", 0, 0.7f);

		_leo.GetComponent<Animator> ().SetTrigger ("ActivarSalto");
		_leo.GetComponent<Animator> ().Play ("BuddyPrimoMalo3Salto", 0, 0.8f);

		_dan.GetComponent<Animator> ().SetTrigger ("ActivarSalto");
		_dan.GetComponent<Animator> ().Play ("BuddySalto", 0, 0.65f);
	}

	/// <summary>
	/// Turning off the Animators freezes the three characters in their current poses.
	/// </summary>
	public void DesactivarMalos()
	{
		_ray.GetComponent<Animator> ().enabled = false;
		_leo.GetComponent<Animator> ().enabled = false;
		_dan.GetComponent<Animator> ().enabled = false;

	}


	public void CaerCoco(int numerococo)
	{
	}

	// Update is called once per frame
	void Update () {

		// On Android, Escape is also the back button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			CargarMenu ();

		}
	}

	#region salir
	/// <summary>
	/// _saliendo stops Menu from loading twice when Escape and the cutscene button both call
	/// CargarMenu before the load completes.
	/// </summary>
	bool _saliendo;
	public void CargarMenu()
	{
		// Esperar fin
		if (!_saliendo)
		{
			_saliendo = true;
			SceneManager.LoadScene ("Menu");
		}
	}
	#endregion



	/// <summary>
	/// _mm is assigned only when Start found a GameManager, so otherwise this call throws.
	/// </summary>
	public void SonarSilbato()
	{
		_mm.PlaySilbato();
	}
}
