using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/**
 * @brief	Logo script.
 */

public class LogoScript : MonoBehaviour {
	private AudioSource _musicaEntrada;
	public AudioSource _vozEntrada;

	void Start () {
		_musicaEntrada = GetComponent<AudioSource> ();
		StartCoroutine(SecuenciaSonidos());
		// El logo tiene que sobrevivir a la transición entre escenas
		DontDestroyOnLoad (gameObject);

		// Lo destruimos después de x tiempo si la otra escena no lo hace antes
		Invoke ("DestruirLogo", 7);

        // Evitamos que aparezca el salvapantallas del sistema operativo (en algunos casos)
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Plays the intro music at once and the voice 2.5 seconds later; each is skipped when
	/// DatosJuego.Sonido is off, but the wait still happens.
	/// </summary>
	IEnumerator SecuenciaSonidos() 
	{
		if (DatosJuego.Sonido) 
		{
			_musicaEntrada.Play ();
		}
		yield return new WaitForSeconds (2.5f);
		if (DatosJuego.Sonido) 
		{
			_vozEntrada.Play ();
		}
	}

	/// <summary>
	/// Called by the Invoke in Start after 7 seconds; another scene may destroy the logo first.
	/// </summary>
	public void DestruirLogo()
    {
        Destroy(gameObject);
    }
}
