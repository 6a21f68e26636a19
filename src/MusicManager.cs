using UnityEngine;
using UnityEngine.SceneManagement;


public class MusicManager : MonoBehaviour
{

    private static MusicManager s_musicManager = null; //  super static.
    public static MusicManager Instance
    {
        get { return s_musicManager; }
    }




    public AudioSource MenuMusic;

    public AudioSource PuzzleMusic;
    public AudioSource PuzzleTutorial;
    public AudioSource[] SelectionMusic;

    public AudioSource Victory;
    public AudioSource Derrota;
    public AudioSource PostVictory;

    public AudioSource Efectos;
    public AudioClip[] Animalejos;
    public AudioClip[] Alegria;
    public AudioClip[] Decepcion;
    public AudioClip[] Comiendo;
    public AudioClip[] RisaBuddy;
    public AudioClip Costalada;
    public AudioClip Pompa;
    public AudioClip BuddyEsperando;
    public AudioClip CocoExplosion;
    public AudioClip Whoses;
    public AudioClip Silbato;

    public AudioClip BraraFen;
    public AudioClip Acierto;
    public AudioClip Error;

    bool _pausa;
    bool crossFade = false;
    /// <summary>
    /// Speed of the cross fade.
    /// </summary>
    private float fadeSpeed = 2f;
    AudioSource current;
    AudioSource fadeIn;
    AudioSource fadeOut;

    bool sonandoCoco;
    int _sonido = 1;
    int sonidito = 0;

    void Awake()
    {
        s_musicManager = this; // If it was part of a prefab, we would have to do a lot more. I always try to avoid prefabs.
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);  // We want it forever!
        _sonido = DatosJuego.Sonido ? 1 : 0;
    }
    /// <summary>
    /// Lower-case name: Unity does not call this as OnDisable, so the sceneLoaded handler stays
    /// subscribed.
    /// </summary>
    void onDisable()
    {
        SceneManager.sceneLoaded -= _onSceneLoaded;
    }
    void OnEnable()
    {
        SceneManager.sceneLoaded += _onSceneLoaded;
    }
    /// <summary>
    /// Starts newMusic, cross-fading from the current track unless inmediato. Does nothing while
    /// sound is off. Asking for the track already current changes nothing, so it keeps playing
    /// without restarting.
    /// </summary>
    void MusicIn(AudioSource newMusic, bool sincronizado = false, bool inmediato = false)
    {
        if (_sonido == 0) return;
        // Drops any pending PlayPostVictory, so a track chosen now is not replaced later by a
        // queued post-victory track.
        CancelInvoke(nameof(PlayPostVictory));
        float tiempoasinc = 0;
        if (current)
        {
            if (current != newMusic)// Si todo esta bien sigo.
            {
                // A fade still running is cut short: its outgoing source stops at once, leaving
                // only the old current fading out.
                if (crossFade)
                {
                    fadeOut.Stop();
                } // si estaba en fade resetar.
                fadeOut = current; // es la actual y esta saliendo.
                fadeIn = newMusic;// es la que entrra.
                if (sincronizado)
                {
                    // With sincronizado, the new track starts at the old track's playback time, so
                    // matching tracks stay in step.
                    tiempoasinc = fadeOut.time;
                }
                fadeIn.time = tiempoasinc;
                current = fadeIn; // seteo la actual.
                if (inmediato)
                {
                    fadeOut.volume = 0;
                    fadeOut.Stop();
                    fadeIn.volume = 1;
                    crossFade = false;
                }
                else
                { //set the fadeIn sound to be silent, ready to make it louder
                    fadeIn.volume = 0;
                    //Set crossFade to be true so it starts doing the cross fade during the update method
                    crossFade = true;
                }
                fadeIn.Play();
            }
        }
        else // si es el primero.
        {
            current = newMusic;
            newMusic.volume = 1;
            newMusic.Play();
            crossFade = false;
        }
    }
    void _onSceneLoaded(Scene scene, LoadSceneMode m)
    {
        if (scene.name == "Menu" || scene.name == "creditos" || scene.name == "Cinematica")
        {
            // Menu music only starts while Escenario is negative; otherwise whatever is playing is
            // kept.
            if (GameManager.Instance.Escenario < 0)
            {
                MusicIn(MenuMusic);
            }
        }
        else if (scene.name == "Globos" || scene.name == "Contar" || scene.name == "Mosaico" || scene.name == "Memory" || scene.name == "Rompecabezas" || scene.name == "reloj")
        {
            MusicIn(PuzzleTutorial);// Siempre que no este sonando la misma no reinicio nada.
        }
        else if (scene.name == "Coleccion" || scene.name == "Puzzle")
        {
            // Clearing current makes MusicIn treat PuzzleMusic as a first track, so these scenes
            // restart it from the start instead of ignoring it as already playing.
            if (current == PuzzleMusic)
            {
                PuzzleMusic.Stop();
                current = null;
            }
            MusicIn(PuzzleMusic);// Siempre que no este sonando la misma no reinicio nada.
        }
    }

    void Update()
    {
        if (crossFade)
        {
            // At fadeSpeed 2 volume drops by 2 per second, so a full cross-fade takes about half a
            // second.
            fadeOut.volume = Mathf.MoveTowards(fadeOut.volume, 0, fadeSpeed * Time.deltaTime); // Todo estan a un volumen de uno de base, entonces el out va a ir a cero.
            // Snaps to zero under 0.01 so the fade ends without waiting out the tiny last steps.
            if (fadeOut.volume <= 0.01f) // Entonces si ya hizo esta transicion,
            {
                fadeOut.volume = 0;
                fadeOut.Stop(); // ya paro de sonar
                crossFade = false; // y zafe.
            }
            // Fade-in mirrors fade-out, so the two volumes always add up to 1.
            fadeIn.volume = 1f - fadeOut.volume; // Como la suma de los dos tiene que ser siempre uno.
        }
    }



    // ===========================================================================================
    // _Utilities

    #region __Utilities

    public void PlayPuzzle()
    {
        MusicIn(PuzzleMusic);
    }

    public void PlayVictory()
    {
        MusicIn(Victory);
        // Switches to PostVictory once the victory clip has played through; a MusicIn call before
        // then cancels this.
        Invoke(nameof(PlayPostVictory), Victory.clip.length);
    }
    public void PlayDerrota()
    {
        MusicIn(Derrota);
        Invoke(nameof(PlayPostVictory), Derrota.clip.length);
    }
    public void PlaySelection(int stage = 0)
    {
        bool sincronizado = false;
        // Only when a fade has happened once and the current track is a selection track does the
        // new one start in sync with it.
        if (fadeIn)
        {
            foreach (AudioSource m in SelectionMusic)
            {
                if (current == m) { sincronizado = true; }
            }
        }
        // stage wraps modulo 3, so SelectionMusic needs at least three entries; a negative stage
        // gives a negative index.
        MusicIn(SelectionMusic[stage % 3], sincronizado);
    }

    public void PlayMenu()
    {
        MusicIn(MenuMusic);
    }

    public void StopAll()
    {
        if (current)
        {
            current.Stop();
            current = null;
        }
    }

    public void PlayPostVictory()
    {
        MusicIn(PostVictory, false, true);
    }


    public void PlaySusto()
    {
        if (_sonido == 0) return;
        // Uses Animalejos[4], so that array needs at least five clips.
        Efectos.PlayOneShot(Animalejos[4]);
    }

    public void PlayAnimalejo()
    {
        // The random index is drawn even when sound is off; an empty array gives 0, which then
        // fails when indexed.
        sonidito = Random.Range(0, Animalejos.Length);
        if (_sonido == 0) return;
        Efectos.PlayOneShot(Animalejos[sonidito]);
    }

    public void PlayAlegria()
    {
        sonidito = Random.Range(0, Alegria.Length);
        if (_sonido == 0) return;
        Efectos.PlayOneShot(Alegria[sonidito],0.7f);
    }

    public void PlaySilbato()
    {
        if (_sonido == 0) return;
        Efectos.PlayOneShot(Silbato,0.8f);
    }
    public void PlayAcierto()
    {
        if (_sonido == 0) return;
        Efectos.PlayOneShot(Acierto,0.8f);
    }

    public void PlayError()
    {
        if (_sonido == 0) return;
        Efectos.PlayOneShot(Error,0.8f);
    }

    public void PlayAlegriaGrande()
    {
        // Starts every Alegria clip at once as overlapping one-shots.
        for (int i = 0; i < Alegria.Length; i++)
        {
            if (_sonido == 0) return;
            Efectos.PlayOneShot(Alegria[i]);
        }
    }

    public void PlayDecepcion()
    {
        sonidito = Random.Range(0, Decepcion.Length);
        if (_sonido == 0) return;
        Efectos.PlayOneShot(Decepcion[sonidito]);
    }

    public void PlayComiendo()
    {
        sonidito = Random.Range(0, Comiendo.Length);
        if (_sonido == 0) return;
        Efectos.PlayOneShot(Comiendo[sonidito], 0.7f);
    }

    public void PlayPompa()
    {
        if (_sonido == 0) return;
        Efectos.PlayOneShot(Pompa, 2f);
    }

    public void PlayCostalada()
    {
        if (_sonido == 0) return;
        Efectos.PlayOneShot(Costalada, 1.8f);
    }

    public void PlayCoco()
    {
        // Ignores repeat calls for half a second so explosions do not stack up.
        if (_sonido == 0 || sonandoCoco) return;
        Efectos.PlayOneShot(CocoExplosion, 2f);
        sonandoCoco = true;
        Invoke("ResetCoco", 0.5f);
    }

    void ResetCoco()
    {
        sonandoCoco = false;
    }

    public void PlayWhose()
    {
        if (_sonido == 0) return;
        Efectos.PlayOneShot(Whoses, 2.5f);
    }

    public void PlayRisaBuddy()
    {
        sonidito = Random.Range(0, RisaBuddy.Length);
        if (_sonido == 0) return;
        Efectos.PlayOneShot(RisaBuddy[sonidito], 0.5f);
    }

    public void PlayBuddyEsperando()
    {
        if (_sonido == 0) return;
        Efectos.PlayOneShot(BuddyEsperando, 0.4f);
    }

    public void PlayLogo()
    {
        if (_sonido == 0) return;
        Efectos.PlayOneShot(BraraFen, 1f);
    }



    #endregion




    public bool Sonido
    {

        get
        {
            return _sonido != 0;
        }

        // Turning sound on always starts menu music, whatever screen is showing; turning it off
        // stops the music. The choice is saved to DatosJuego either way.
        set
        {
            if (value)
            {
                _sonido = 1;
                MusicIn(MenuMusic);
            }
            else
            {
                _sonido = 0;
                StopAll();
            }
            DatosJuego.Sonido = _sonido != 0;
        }
    }

    public void Pausa(bool pausa = true)
    {
        // While sound is off the pause state is left as it was. Only PuzzleMusic is paused or
        // resumed.
        if (_sonido == 0) return;
        _pausa = pausa;
        if (pausa)
        {
            PuzzleMusic.Pause();
        }
        else
        {
            PuzzleMusic.UnPause();
        }
    }
}
