using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine.Analytics;

/// <summary>
/// Singleton that requests and shows AdMob banners and interstitials, falling back to Unity Ads
/// when an AdMob interstitial fails to load. Premium players get no requests.
/// </summary>
public class AdManager : MonoBehaviour {

	public string[] TestDevices; // Test devices vía Android
	[Header("Android")]
	public string AndroidBannerId;
	public string AndroidInterstitialId;
	public string AndroidRewardVideoId;
	public string AndroidUnityGameId;
	[Header("iOS")]
	public string iOSBannerId;
	public string iOSInterstitialId;
	public string iOSUnityGameId;

	// IDs configuradas según la plataforma donde se ejecute el juego
	private string currentBannerID;
	private string currentInterstitialID;
	private string currentUnityGameId;

	/// <summary>
	/// Number of RequestInterstitial calls still to skip before one is really requested. Used only
	/// while _secondsBetweenInterstitials is negative.
	/// </summary>
	private int _nextInterstitial = 1;
	private int _interstitialInterval = 3;
	/// <summary>
	/// Negative means interstitials are paced by turns; zero or more means paced by real seconds
	/// since the last ad.
	/// </summary>
	private float _secondsBetweenInterstitials = -1;
	private bool _enableBanners = true;
	private bool _enableInterstitials = true;

	// Number of ads shown during the whole session (only for analytics proposes)
	private static int adsShown = 0;

	// When was the last interstitial shown
	private static float lastAdTimestamp = 0;


	// Ad objects
	private InterstitialAd adMobInterstitial;
	private BannerView bannerView;
	private RewardBasedVideoAd rewardBasedVideo;

	// Flag used when AdMob interstitial is empty an we want to show an Unity Ad
	private bool showUnityAd = false;

	public static AdManager Instance
	{
		get
		{
			return s_adManager;
		}
	}
	/// <summary>
	/// The first instance wins and survives scene loads. Later copies destroy their whole
	/// GameObject, so Instance always points to the survivor.
	/// </summary>
	void Awake()
	{
		if( s_adManager == null)
		{
			s_adManager = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	private static AdManager s_adManager = null;

	// Seconds since last ad shown, wrapping the Time.realtimeSinceStartup
	private static float TimeSinceLastAd
	{
		// Real time keeps running while Time.timeScale is 0 during an ad. The setter moves the
		// timestamp so the getter returns the given value; assigning 0 marks "now".
		get { return Time.realtimeSinceStartup - lastAdTimestamp; }	//Get
		set { lastAdTimestamp = Time.realtimeSinceStartup - value; }		//Set
	}
	// Use this for initialization
	void Start () {

		// Before anything, get the IDs for the current platform
		setIDFromCurrentPlatform();

		// Only if player has no premium account, request the various ads
		if (DatosJuego.Premium == false) {
			//Solicitamos el banner
			RequestBannerAndHideIt ();

			// Get ad settings from Remote Settings
			_enableBanners = RemoteSettings.GetBool ("enable_banners", true);
			_enableInterstitials = RemoteSettings.GetBool ("enable_interstitials", true);
			_secondsBetweenInterstitials = RemoteSettings.GetInt ("seconds_to_interstitial", -1);
			_interstitialInterval = RemoteSettings.GetInt ("next_interstitial", 3);

			// Depending on session is the first we will use one or the other
			if (DatosJuego.Cinematica == false) {
				// Minus one because the counter holds calls to skip: a value of 3 skips two calls,
				// and the third call requests the ad.
				_nextInterstitial = RemoteSettings.GetInt ("very_first_interstitial", 3) - 1;
				Invoke ("cargarCinematica", 1f);
			} else {
				// Used once DatosJuego.Cinematica is true, which CinematicaManager sets when the
				// cinematic runs.
				_nextInterstitial = RemoteSettings.GetInt ("first_interstitial", 1) - 1;
			}

			// Initializes the Unity Ads framework, using the provided GameID for the current platform
			Advertisement.Initialize (currentUnityGameId);
		}
	}

	// Solicitamos que se cargue el vídeo recompensa
	public void RequestRewardVideo() {

		// Creamos el vídeo
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Disallow ads based on user activity
		AdRequest request = new AdRequest.Builder()
			.TagForChildDirectedTreatment(true)
			.AddTestDevice(AdRequest.TestDeviceSimulator)
			.Build();
		foreach (string id in TestDevices) {
			request.TestDevices.Add (id);
		}
		rewardBasedVideo.LoadAd (request, AndroidRewardVideoId);

		// Manejador del evento de recompensa obtenida
		this.rewardBasedVideo.OnAdRewarded += OnRewardVideoRewarded;

	}

	// Mostramos el vídeo recompensa
	public void ShowRewardVideo() {

		// Si está cargado
		if (rewardBasedVideo.IsLoaded ()) {
			// Lo mostramos
			rewardBasedVideo.Show ();
		} else {
			Debug.Log ("Video recompensa todavia no se ha cargado");
		}


	}

	// Función que se llama cuando se ha completado el vídeo y se gana la moneda
	void OnRewardVideoRewarded(object sender, Reward args) {
	}



	// -- REQUEST & SHOW METHODS FOR ADS, SELECTING OR NOT THE PREMIUM ACCOUNT

	/**
	 * Request a banner
	 */
	public void RequestBanner() {
		// if has premium account...don't ask for ads
		if (DatosJuego.Premium == true)
			return;

		if (!_enableBanners)
			return;

		// Create banner view
		bannerView = new BannerView (currentBannerID, AdSize.SmartBanner, AdPosition.Bottom);
        
		// Disallow ads based on user activity
		AdRequest request = new AdRequest.Builder()
			.TagForChildDirectedTreatment(true)
			.AddTestDevice(AdRequest.TestDeviceSimulator)
			.Build();
		foreach (string id in TestDevices) {
			request.TestDevices.Add (id);
		}
		bannerView.LoadAd(request);

	}


	/**
	 * Request the banner to be loaded, but hide it
	 */
	public void RequestBannerAndHideIt ()
	{
		// if has premium account...don't ask for ads
		if (DatosJuego.Premium == true)
			return;

		if (!_enableBanners)
			return;

		
		Debug.Log ("Pidiendo banner");
		
		// Loading and hiding at once lets the banner load in the background until ShowBanner is
		// called.
		RequestBanner ();
		HideBanner ();
	}


	/**
	 * Request the banner to be loaded, and show it
	 */
	public void RequestBannerAndShowIt ()
	{
		// if has premium account...don't ask for ads
		if (DatosJuego.Premium == true)
			return;

		if (!_enableBanners)
			return;

		RequestBanner ();
		ShowBanner ();
	}


	/**
	 * Show the banner 
	 */
	public void ShowBanner()
	{
		if (bannerView == null) {
			Debug.Log("No hay una instancia de bannerview que mostrar");
			return;
		}
		
		// if has premium account...don't ask for ads
		if (DatosJuego.Premium == true)
			return;

		bannerView.Show ();

	}


	/**
	 * Hide the banner
	 */
	public void HideBanner () {

		if (bannerView == null) {
			Debug.Log("No hay una instancia de bannerview que ocultar");
			return;
		}

		bannerView.Hide ();
	}




	public void RequestInterstitial()
	{
		// if has premium account...don't ask for ads
		if (DatosJuego.Premium == true)
			return;

		if (!_enableInterstitials)
			return;

		// Only one interstitial object exists at a time; one still loading or already loaded is
		// kept.
		if(adMobInterstitial==null)
		{
			// The timer only applies after an ad was shown this session, so the first interstitial
			// is never held back by the time since startup.
			if (_secondsBetweenInterstitials >= 0 && TimeSinceLastAd < _secondsBetweenInterstitials  && adsShown>0) {
				Debug.Log("Han pasado "+TimeSinceLastAd+" segundos desde el último intersticial (el mínimo es "+_secondsBetweenInterstitials+")");
				return;
			} else if (_secondsBetweenInterstitials < 0 && _nextInterstitial >0) {
				Debug.Log ("Próximo intersticial en "+_nextInterstitial+" turnos");
				_nextInterstitial--;
				return;
			}
			Debug.Log("Pidiendo intersticial a AdMob");



			// create new interstitial
			this.adMobInterstitial = new InterstitialAd(currentInterstitialID);

			// Register for interstitial events
			this.adMobInterstitial.OnAdOpening += OnInterstitialOpening;
			this.adMobInterstitial.OnAdClosed += OnInterstitialEnd;
			this.adMobInterstitial.OnAdFailedToLoad += OnInterstitialFailedToLoad;
			this.adMobInterstitial.OnAdLoaded += OnInterstitialLoaded;
			this.adMobInterstitial.OnAdLeavingApplication += OnInterstitialClicked;


			// Disallow ads based on user activity
			AdRequest request = new AdRequest.Builder()
				.TagForChildDirectedTreatment(true)
				.AddTestDevice(AdRequest.TestDeviceSimulator)
				.Build();
			foreach (string id in TestDevices) {
				request.TestDevices.Add (id);
			}
			// Request the interstitial
			this.adMobInterstitial.LoadAd(request);


		}
		else
			Debug.Log("Ya hay un instersticial preparado. No se ha cargado uno nuevo");
	}


	/**
	 * Show an interstitial
	 */
	public void ShowInterstitial()
	{
		// if has premium account...don't show
		if (DatosJuego.Premium == true)
			return;

		Debug.Log ("Intentando mostrar intersticial");

		
		// Going on needs either an AdMob object, possibly still loading, or the Unity Ads fallback
		// flag set by a failed load.
		if(adMobInterstitial == null && showUnityAd == false)
		{
			Debug.Log("No hay ningún insterticial para mostrar");
			return;
		} else {
			// Yield coroutine till the end of the interstitial
			StartCoroutine(WaitForInterstitialAndShowIt());	
		}
		
	}

	/// <summary>
	/// Polls once per frame until the ad shows, the fallback runs, or 30 s pass. Time.time is
	/// scaled, so the timeout does not advance while timeScale is 0.
	/// </summary>
	private IEnumerator WaitForInterstitialAndShowIt ()
	{

		// Waits the max time needed for an ad fill
		float startTime = Time.time;

		// Waiting...
		do 
		{
			yield return null;

			if(adMobInterstitial!=null && adMobInterstitial.IsLoaded())
			{
				Debug.Log("Mostrando intersticial de AdMob");

				// Sent before TimeSinceLastAd is reset, so the event records the gap since the
				// previous ad.
				SendAnalytics();

				// Reset shows timestamp
				TimeSinceLastAd = 0;

				// Show interstitial
				adMobInterstitial.Show();

				// Reset turns until next interstitial
				_nextInterstitial = (_interstitialInterval - 1);

				break;
			} 	
			else if (showUnityAd == true)
			{
				Debug.Log("No hay relleno desde AdMob, intentando mostrar Unity Ads");
				
				// Cleared before the readiness check, so a Unity ad that isn't ready is dropped,
				// not retried.
				showUnityAd = false;

				// Only continue if Unity Ads is loaded
				if (Advertisement.IsReady())
				{
					Advertisement.Show ();		// Interstitial
					SendAnalytics ();
				
				
					// Reset shows timestamp
					TimeSinceLastAd = 0;

					// Reset turns until next interstitial
					_nextInterstitial = (_interstitialInterval - 1);
				}
				break;
			} else if (Time.time - startTime > 30f) {
				// Timeout, destroy interstitial and release flag
				Debug.Log ("Tras 30s. el intersticial de AdMob no está preparado. Se destruye");
				// Add to analytics
				Analytics.CustomEvent ("IntesticialTimeout");

				// Destroy ad object
				if(adMobInterstitial!=null)
				{
					adMobInterstitial.Destroy();
					adMobInterstitial = null;
				}
				break;
			}
			
		} while (adMobInterstitial != null || showUnityAd == true);


	}




	// --- METHODS CALLED FOR AD SHOWS/CLOSINGS/FAILTURES

	// Send show info to the analytics
	private void SendAnalytics()
	{
		string adsEvent = "IntersticialMostrado";
		Dictionary<string, object> parameters =  new Dictionary<string, object>();

		// Callers send this before resetting the timer, so the value is the gap between ads.
		parameters.Add ("tiempoEntreAnuncios", TimeSinceLastAd);

		Analytics.CustomEvent(adsEvent, parameters);
		
		Debug.Log("Reseteando el tiempo de último intersticial");

		// increment number of ads shown this session
		adsShown++;

	}
	
	
	
	// AdMob interstitial events
	// Called when the interstitial is opened
	void OnInterstitialOpening(object sender, EventArgs args)
	{
		Debug.Log("instersticial mostrado, parando el tiempo");
		// Game time stops while the ad covers the screen. Closing or clicking the ad sets it back
		// to 1.
		Time.timeScale = 0;
	}
	
	void OnInterstitialEnd(object sender, EventArgs args) 
	{
		
		Debug.Log("instersticial cerrado, reanudando el tiempo");
		Time.timeScale = 1;
		
		// Destroy after usage
		if(adMobInterstitial!=null)
		{
			adMobInterstitial.Destroy();
			adMobInterstitial = null;
			
			Analytics.CustomEvent("IntersticialCerrado");
			
		}
		
	}

	void OnInterstitialClicked(object sender, EventArgs args) 
	{
		
		Debug.Log("instersticial pulsado, reanudando el tiempo");
		// A click that leaves the app also ends this interstitial: time resumes and the object is
		// destroyed.
		Time.timeScale = 1;
		
		// Destroy after usage
		if(adMobInterstitial!=null)
		{
			adMobInterstitial.Destroy();
			adMobInterstitial = null;
			
			string adsEvent = "IntersticialPulsado";
			Dictionary<string, object> parameters =  new Dictionary<string, object>();
			parameters.Add ("anunciosVistos", adsShown);
			
			Analytics.CustomEvent(adsEvent, parameters);
			
		}
		
	}



	void OnInterstitialFailedToLoad(object sender, EventArgs args) 
	{
		AdFailedToLoadEventArgs e = args as AdFailedToLoadEventArgs;

		Debug.Log("Fallo cargando instersticial de AdMob: "+e.Message);

		// Destroy after usage
		if(adMobInterstitial!=null)
			adMobInterstitial.Destroy();
		adMobInterstitial = null;

		// Set flag so UnityAds is prepared to show the first rejected ad
		showUnityAd = true;
	}



	void OnInterstitialLoaded(object sender, EventArgs args) 
	{
		Debug.Log("Insterticial esta listo para ser mostrado");
	}



	// Configure IDs 
	void setIDFromCurrentPlatform()
	{

		currentBannerID = AndroidBannerId;
		currentInterstitialID = AndroidInterstitialId;
		currentUnityGameId = AndroidUnityGameId;

	}



}
