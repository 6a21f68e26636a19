using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

// Gestión general de la partida
// Para controlar cuándo suenan ciertos audios
public class ContarManager : LevelManager
{
    // Parámetros de los ajustes en cada escenario
    public AjusteParametrosSO[] parametrosTematicaA;
    public AjusteParametrosSO[] parametrosTematicaB;
    public AjusteParametrosSO[] parametrosTematicaC;
    private AjusteParametrosSO parametros;

    // Cuántos ejercicios debe resolver
    public int _numeroEjercicios = 3;
    // Ejercicio que está jugando
    private int _numeroEjercicio;

    // Referencias a elementos de la aplicación
    public GameObject _prefabPajaro;
    public Nidos[] _nidos;
    public AparicionNidos _aparicionNidos;
    private Nidos _nidosActuales;
    private int _numeroNidos = 1;
    private Transform _padrePajaros;
    public MuestraResultado _muestraResultado;
    private Vidas _vidas;
    public Sprite[] Fondos;
    private SpriteRenderer _srCielo;

    // Elementos de juego que pueden aparecer a la vez
    private const int _numPajarosBuffer = 50;
    private int _pajarosEnJuego;
    private int _pajarosCorrectosEnJuego;
    private PajaroContar[] _pajaros;
    private int _indicePajaro;

    // Parámetros de resolución del ejercicio
    private PajaroContar[] _pajarosNido;
    private Animator _animator;
    public GameObject[] personajes;
    private Animator _animPersonaje;
    private float _velocidadPajaros = 2f;
    private int _nivel;
    private int _escenario;
    private float[] _nivelesVelocidad;
    private int colorNido; // Color del nido del ejercicio

    // Variables de la operación a resolver
    private int _resultado;
    private int _acumulado;
    private int _pajarosDistintos;
    private int _anteriorColor = -1;

    // Flags de estado
    private bool _resuelto;

    // Resultado del sorteo del ejercicio (operación y dificultad)
    private string _operacion;
    private int _dificultad;

    // Variables del control del dedo
    private int _dedoActual = -1; // Identificador del dedo actual
    private PajaroContar _pajaroArrastrado; // Pájaro arrastrado

    // Máscaras de selección
    public LayerMask _mascaraPajaros;
    public LayerMask _mascaraNidos;
    public LayerMask _mascaraBotonesNidos;

    // Variables de la pantalla de pausa
    private Animator _animPausa;
    public bool Pausando;

    // Referencia al SaveManager
    private GameManager _gm;
    // Referencia al MusicManager
    private MusicManager _mm;

    // Referencia al Singleton
    private static ContarManager s_manager = null;
    public static ContarManager Instance
    {
        get { return s_manager; }
    }

    // Variables de control de la escena a la que saltar
    private string _escena = "Menu";

    protected override void Awake()
    {
        base.Awake();
        Analitica("Entra", 0, 0);
        s_manager = this;
        _srCielo = GameObject.Find("Cielo").GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (GameManager.Instance)
        {
            _gm = GameManager.Instance;
            _mm = MusicManager.Instance;

            // Carga del nivel y el escenario
            _nivel = _gm.Nivel;
            // Escenario 1 selects set A and 2 selects set B. Any other value selects set C. _nivel
            // must be a valid index into the chosen array.
            if(_gm.Escenario == 1)
            {
                parametros = parametrosTematicaA[_nivel];
            }
            else if (_gm.Escenario == 2)
            {
                parametros = parametrosTematicaB[_nivel];
            }
            else
            {
                parametros = parametrosTematicaC[_nivel];
            }
            // Within a given parameter set, the theme, not _gm.Escenario, selects the nest set,
            // the character, the sky and the bird look.
            _escenario = (int)parametros.tema;

            // Inicialización de vidas
            _vidas = Vidas.Instance;
            if (_nivel == 0)
            {
                _vidas.SinVidas = true;
            }

            // Ajuste de escenario para mostrar los elementos correctos
            for (int i = 0; i < _nidos.Length; i++)
            {
                bool escenarioNido = (i == _escenario); // true si el escenario en el que estamos coincide
                _nidos[i]._objetoPadre.SetActive(escenarioNido);
            }
            _nidosActuales = _nidos[_escenario];
            // Ajustar la posición del collider para alinearlo con el sticker
            Vector3 posicionCollider = _nidosActuales._nido._colliderNido.transform.localPosition;
            posicionCollider.y = 3.2f;
            _nidosActuales._nido._colliderNido.transform.localPosition = posicionCollider;
            _nidosActuales._nido._textoCantidad.Text = "2";
            _nidosActuales._nido._textoOperacion.Text = parametros.OperacionEjemplo;
            if (parametros.tipoOperacion == AjusteParametrosSO.TipoOperacion.suma)
            {
                _nidosActuales._nido._interrogacion.Text = " ";
            }

            _animator.SetInteger("Escenario", _escenario);
            _animPersonaje = personajes[_escenario].GetComponent<Animator>();
            _animPersonaje.Play("Neutro");

            _padrePajaros = GameObject.Find("PadrePajaros").transform;

            // Difficulty is clamped to 0–5, the indices valid for parametros.velocidad and the
            // six-step speed table below.
            _dificultad = DatosJuego.GetDificultad("contar", _escenario, _nivel, 1);
            if (_dificultad < 0)
            {
                _dificultad = 0;
            }
            if (_dificultad > 5)
            {
                _dificultad = 5;
            }
            // Tabla de conversión de dificultad a velocidad
            _nivelesVelocidad = new float[] { 3f, 3.25f, 4f, 4.5f, 5f, 7f }; 
        }
        else
        {
            // Si llegamos por error, mandamos a la company
            SceneManager.LoadScene("company");
        }

        // Inicialización del tiempo de juego
        _tiempoInicial = Time.time;

        // Also runs when GameManager is missing, while the scene load is still pending; _escenario
        // then keeps its default of 0.
        _srCielo.sprite = Fondos[_escenario];
    }

    // Update is called once per frame
    void Update()
    {
        if (!_estadoPausa)
        {            
            if (_dedoActual >= 0) // Si hay algún dedo arrastrando el pájaro
            {
                // Comprobar si el dedo sigue vigente y, en su caso, mover el pájaro
                // Iterar sobre la lista de toques presentes
                bool sigueActivo = false;
                foreach (Touch _toque in Input.touches)
                {
                    // Toque del dedo actual
                    if (_toque.fingerId == _dedoActual)
                    {
                        // Began and Ended do not keep the drag alive, so a lifted finger drops the
                        // bird in the same frame.
                        if (_toque.phase == TouchPhase.Moved)
                        {
                            Vector3 posicionToque = _toque.position;
                            Vector3 posMundo = Camera.main.ScreenToWorldPoint(posicionToque);
                            _pajaroArrastrado.Arrastrar(posMundo);

                            sigueActivo = true;
                        }
                        else if (_toque.phase == TouchPhase.Stationary)
                        {
                            sigueActivo = true;
                        }

                        break;
                    }
                }

                // En el caso del ratón, no hay un identificador de dedo, asignamos el 0
                if (!sigueActivo && Input.GetMouseButton(0) && _dedoActual == 0)
                {
                    Vector3 posicionToque = Input.mousePosition;
                    Vector3 posMundo = Camera.main.ScreenToWorldPoint(posicionToque);
                    _pajaroArrastrado.Arrastrar(posMundo);
                    sigueActivo = true;
                }

                // Si el pájaro estaba arrastrado, y marcamos que se termina el toque, lo soltamos
                if (!sigueActivo)
                {
                    _pajaroArrastrado.Soltar();
                    _dedoActual = -1;
                }
                
            }
            else
            {
                // Si no hay un dedo arrastrando, comprobar si hay nuevas pulsaciones sobre pájaros

                // Iterar sobre la lista de toques presentes
                foreach (Touch _toque in Input.touches)
                {
                    // Si ha comenzado un toque nuevo, comprobamos si tiene que seleccionar un objeto
                    if (_toque.phase == TouchPhase.Began)
                    {                                                
                        // Hacer un raycast con el punto en el que han pulsado y seleccionar el objeto que hemos tocado
                        Ray rayo = Camera.main.ScreenPointToRay(_toque.position);
                        ComprobarToque(rayo, _toque.fingerId);
                    }
                }


                // En el caso del ratón, no hay un identificador de dedo, asignamos el 0
                if (Input.GetMouseButtonDown(0) && _dedoActual < 0)
                {
                    Ray rayo = Camera.main.ScreenPointToRay(Input.mousePosition);
                    ComprobarToque(rayo, 0);
                }

            }
        }
    }

    private void ComprobarToque(Ray _tRay, int fingerId)
    {
        Debug.Log("Finger id: " + fingerId);
        RaycastHit2D hit;
        // A 2D raycast along the camera ray, with a range of 20. Birds are tested before the nest
        // buttons, so a bird in front of a button takes priority.
        if(hit = Physics2D.Raycast(_tRay.origin, _tRay.direction, 20f, _mascaraPajaros))
        {
            _pajaroArrastrado = hit.transform.GetComponent<PajaroContar>();
            Vector3 posicionToque = Input.mousePosition;
            Vector3 posMundo = Camera.main.ScreenToWorldPoint(posicionToque);
            // Agarrar only succeeds on a flying bird. On failure the nest buttons are still
            // tested.
            _dedoActual = (_pajaroArrastrado.Agarrar(posMundo)) ? fingerId : -1;
        }
        // This also runs on the mouse path while a drag is active. Touches are only processed when
        // no drag is active.
        if(_dedoActual < 0)
        {
            if (hit = Physics2D.Raycast(_tRay.origin, _tRay.direction, 20f, _mascaraBotonesNidos))
            {
                if(hit.collider.tag == "BotonNido1")
                {
                    ComprobarNido();
                } else if(hit.collider.tag == "SoltarNido1")
                {
                    SoltarPajaro();
                }
            }
        }
    }

    // Reproduce el sonido "qué"
    public void PlayWhoses()
    {
        _mm.PlayWhose();
    }

    // Reproducción del tutorial del juego
    // Hace que el animador de la escena reproduzca la secuencia de final del tutorial
    public void ComprobarTutorial()
    {
        _animator.SetTrigger("MostrarTutorial");
    }

    // Salta al final del tutorial
    public override void SaltarTutorial()
    {
        if (_escenario == 0)
        {
            // Starts the tutorial clip at 88 % of its length, near its end.
            _animator.Play("TutorialEscenario0", -1, 0.88f);
        }
        else if (_escenario == 1)
        {
            _animator.Play("TutorialEscenario1", -1, 0.88f);
        }
        else
        {
            _animator.Play("TutorialEscenario2", -1, 0.88f);
        }
    }

    // Reproducir sonido de silbato
    public void PlaySilbato()
    {
        // Reproducción del sonido
        _mm.PlaySilbato();
        _mm.PlayPuzzle();
    }
    // Pasamos el cursor a un 3 para continuar 
    public void ActualizarContadorTutorial()
    {
        _nidosActuales._nido._textoCantidad.Text = "3";
    }

    public void AnimarMamasPajaro()
    {
        _animPersonaje.SetTrigger("MamaCelebrar");
    }

    // Función que prepara el juego en el inicio
    public void PreparacionEscena()
    {
        // Identificar el escenario y colocar los elementos en juego
        for(int i = 0; i < _numeroNidos; i++)
        {
            bool escenarioNido = (i == _escenario); // true si el escenario en el que estamos coincide
            _nidos[i]._objetoPadre.SetActive(escenarioNido);
        }
        _nidosActuales = _nidos[_escenario];

        // Inicialización de nidos
        _nidosActuales._nido._textoCantidad.Text = "0";
        // Random.Range with int arguments excludes the upper bound, giving colours 0–3, the same
        // four as the bird palette in PajaroContar.
        colorNido = Random.Range(0, 4);
        _nidosActuales._nido._fondoCantidad.color = _nidosActuales.Colores[colorNido];
        _nidosActuales._nido._muestraColor.sprite = _nidosActuales.VariantesColor[colorNido];
        if (_nidosActuales._nido._madre)
        {
            _nidosActuales._nido._madre.color = _nidosActuales.Colores[colorNido];
        }

        // Inicialización de pájaros
        _pajaros = new PajaroContar[_numPajarosBuffer];
        _pajarosNido = new PajaroContar[_numPajarosBuffer];
        for (int i = 0; i < _numPajarosBuffer; i++)
        {
            GameObject _pajaroActual = Instantiate(_prefabPajaro, _padrePajaros);
            _pajaros[i] = _pajaroActual.GetComponent<PajaroContar>();
            _pajaros[i].ColocacionInicial(_escenario);
        }
        _indicePajaro = 0;

        NuevoEjercicio();
    }

    // Función para crear la operación del ejercicio
    public void NuevoEjercicio()
    {

        _numeroEjercicio++;

        // Ajustar la velocidad de los pájaros dependiendo de la dificultad de la operación
        _velocidadPajaros = _nivelesVelocidad[parametros.velocidad[_dificultad]];

        // Sorteo del ejercicio
        int anterior = _resultado;
        int contador = 0;
        do
        {
            parametros.SortearOperacion(_dificultad, out _resultado, out _operacion, true, true, true);
            contador++;
        } while (anterior == _resultado && contador < 1000);
        _nidosActuales._nido._textoOperacion.Text = _operacion;

        // Desactivar animaciones de feedback en los nidos
        // Animación positivo, se modifica el comportamiento del evento para que no haga Loop
        _nidosActuales._nido._feedbackPositivo.SetBool("Permanente", false);
        // El botón de comprobar deja de oscilar
        _nidosActuales._nido._botonComprobar.SetBool("Loop", false);
        // La explicación de pulsar se oculta
        _nidosActuales._nido._spriteDedo.enabled = false;

        // Nido ya visible, reactivar el botón y el collider
        _nidosActuales._nido._botonComprobar.gameObject.SetActive(true);
        _nidosActuales._nido._colliderNido.enabled = true;

        // Activar la animación de aparición de nido interno
        _aparicionNidos.MostrarNidos();

        // Only the first exercise starts the spawn chain. Later exercises reuse the Invoke loop
        // that is already running, so calling it again would double the spawn rate.
        if(_numeroEjercicio == 1)
        {
            SacarPajaro();
        }

        
        // Iniciamos el flag de juego en curso
        _jugando = true;
    }

    // Recibe llegada de pájaro al nido
    public int LlegadaPajaro(int indiceColor, PajaroContar pajaro)
    {
        int _resultado = -1;

        // Return value 0 means the bird is rejected without penalty. The caller then makes it
        // escape and returns false, so in Soltar a drop on the nest falls through to the short-tap
        // handling. The cap of 12 matches the length of the rows drawn by Anidar and stays well
        // below the 50 slots of _pajarosNido.
        if(_resuelto || _acumulado >= 12)
        {
            _resultado = 0;
        } 
        else if (indiceColor == colorNido)
        {
            // The bird leaves play directly here. Later, Escapar from the nested state skips
            // PajaroEscapa, so the counters are never lowered twice.
            _pajarosEnJuego--;
            _pajarosCorrectosEnJuego--;
            _pajarosNido[_acumulado] = pajaro;
            _acumulado++;

            ActualizarIndicador();
            // The count after adding this bird, starting at 1, becomes the bird's seat order in
            // the nest grid used by Anidar.
            _resultado = _acumulado;
            if (_pajarosCorrectosEnJuego < 3)
            {
                SacarPajaro(true);
            } else
            {
                SacarPajaro(false);
            }
        } else
        {
            // -1 means the wrong colour. The caller makes the bird escape, and because the bird is
            // still in the flying state, PajaroEscapa lowers the in-play counters.
            _resultado = -1;
            // Hacer feedback negativo
            _nidosActuales._nido._feedbackNegativo.SetBool("Desaparecer", true);
            _nidosActuales._nido._feedbackNegativo.SetTrigger("Pop");
        }


        return _resultado;
    }

    // Recibe solteo de pájaro
    public void SoltarPajaro()
    {
        // Releasing pops the most recently nested bird, last in, first out. Its Escapar call does
        // not touch the in-play counters because the bird is in the nested state.
        if(!_resuelto && _jugando && _acumulado > 0)
        {
            _acumulado--;
            _pajarosNido[_acumulado].Escapar();
            ActualizarIndicador();   
        }
    }

    // Recibe la llegada de un pájaro al suelo
    public void PajaroEscapa(int indiceColor)
    {
        _pajarosEnJuego--;
        
        if(indiceColor == colorNido)
        {
            _pajarosCorrectosEnJuego--;
        }

        if(_pajarosCorrectosEnJuego < 3)
        {
            SacarPajaro(true);
        }
        else
        {
            SacarPajaro(false);
        }
    }

    // Actualiza el indicador del marcador de acumulado y la explicación de pulsar en el botón
    private void ActualizarIndicador()
    {
        _nidosActuales._nido._textoCantidad.Text = _acumulado.ToString();
        // Si estamos en el primer nivel, o no se ha explicado nunca el significado de los contadores
        if(_nivel == 0 || DatosJuego.ComprobarConteoExplicado == false)
        {
            _nidosActuales._nido._botonComprobar.SetBool("Loop", _acumulado == _resultado);
            _nidosActuales._nido._spriteDedo.enabled = (_acumulado == _resultado);            
        }
    }

    // Recibe la muestra de confianza de que el resultado es el acumulado
    private void ComprobarNido()
    {
        if (!_resuelto && _jugando)
        {
            if (_acumulado == _resultado)
            {
                if(DatosJuego.ComprobarConteoExplicado == false)
                {
                    DatosJuego.ComprobarConteoExplicado = true;                    
                }
                // Mostrar caras felices y alegría en el nido, desactivando collider
                _nidosActuales._nido._feedbackPositivo.SetBool("Permanente", true);
                _nidosActuales._nido._feedbackPositivo.SetTrigger("Pop");
                _nidosActuales._nido._botonComprobar.SetBool("Loop", false);
                _nidosActuales._nido._spriteDedo.enabled = false;
                _nidosActuales._nido._botonComprobar.gameObject.SetActive(false);
                _nidosActuales._nido._colliderNido.enabled = false;
                StartCoroutine (EjercicioResuelto());
            } else
            {
                // Mostrar cara triste en el nido
                _nidosActuales._nido._feedbackNegativo.SetTrigger("Pop");

                // Reducir una vida
                if(_vidas.QuitarVida() == 0) {
                    PartidaPerdida();
                }

            }

        }
    }

    // Si llega a 0 vidas la partida se da por perdida
    public void PartidaPerdida()
    {
        // Cálculo de duración de la partida
        int _duracionPartida = Mathf.FloorToInt(Time.time - _tiempoInicial);
        // Analítica de derrota
        Analitica("Pierde", _duracionPartida, 0);

        _jugando = false;
        _nidosActuales._nido._colliderNido.enabled = false;
        _nidosActuales._nido._botonComprobar.gameObject.active = false;
        _animator.SetBool("Terminado", true);     // La aplicación finaliza como si hubieses terminado
        _animator.SetTrigger("PartidaPerdida");     // Reproducción de la animación PartidaPerdida

        _mm.PlayDerrota();
    }

    // Secuencia de final de ejercicio correcto
    public IEnumerator EjercicioResuelto()
    {
        // Bloqueamos los controles, y marcamos el ejercicio como finalizado de forma correcta
        _jugando = false;       

        _animPersonaje.SetTrigger("MamaCelebrar");
        _muestraResultado.Mostrar(_resultado.ToString(), true);
        _mm.PlayAcierto();
        yield return new WaitForSeconds(0.75f);

        _mm.PlayAlegria();
        yield return new WaitForSeconds(0.75f);

        _muestraResultado.Ocultar();

        StartCoroutine(Desbandada());

        // Desbandada runs alongside this sequence. The next exercise starts 2.2 s later, after the
        // nests hide and reappear.
        if (_numeroEjercicio >= _numeroEjercicios)
        {
            PartidaTerminada();
        } else
        {
            // Pequeña pausa para que se aprecie el final del ejercicio
            yield return new WaitForSeconds(1.2f);
            _aparicionNidos.OcultarNidos();
            yield return new WaitForSeconds(1f);
            NuevoEjercicio();
        }
    }
    
    // Método para la finalización de nivel
    public override void PartidaTerminada()
    {
        // Requerimiento básico del LevelManager
        base.PartidaTerminada();

        // Cuando la partida termina con victoria, se dan estrellas en función de los recursos y el rendimiento
        _mm.PlayVictory(); // Audio de victoria

        _animator.SetTrigger("BienTotal"); // Activa la escena de estadísticas y el botón de salir

        // Cálculo de duración de la partida
        float _duracionPartida = Time.time - _tiempoInicial;

        // Cálculo de minutos
        float _minutos = Mathf.FloorToInt(_duracionPartida / 60.0f);
        GameObject.Find("Minutos").GetComponent<EasyFontTextMesh>().Text = _minutos.ToString();

        // Cálculo de segundos a partir de minutos
        float _segundos = Mathf.FloorToInt(_duracionPartida - (_minutos * 60));
        GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text = _segundos.ToString().PadLeft(2, '0');
        
        // Cálculo de estrellas
        int _estrellasConseguidas = (_vidas.VidasRestantes * 2) + (_nivel * 2);

        // Analítica general de final de partida
        Analitica("Gana", Mathf.FloorToInt(_duracionPartida), _estrellasConseguidas);
        GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text = _estrellasConseguidas.ToString();

        // Añadir estrellas al total del juego y aumentar el contador de origen de estrellas
        _gm.Estrellas += _estrellasConseguidas;
        _gm.OrigenDeEstrellas = 1;
    }

    // Cambio de escena
    public override void IrAMenu(string escena)
    {
        _escena = escena;
        _animator.SetTrigger("IrAEscena");
        // Waits a second so the "IrAEscena" transition can play before the scene loads.
        Invoke("_cargarMenu", 1f);
    }

    // Cambio de escena
    private void _cargarMenu()
    {        
        SceneManager.LoadScene(_escena);
    }

    /// <summary>
    /// Parameterless overload, so Invoke("SacarPajaro") can find a method to call by name.
    /// </summary>
    private void SacarPajaro()
    {
        SacarPajaro(false);
    }

    // Función para sacar al campo de juego siguiente pájaro
    private void SacarPajaro(bool forzarColorNido = false)
    {
        bool intentoCorrecto;

        // New birds are launched only while fewer than 7 are flying or fewer than 3 of the nest
        // colour are flying. When neither holds, no further Invoke is scheduled and spawning
        // resumes only when a catch or an escape calls SacarPajaro again.
        if (_pajarosEnJuego < 7 || _pajarosCorrectosEnJuego < 3)
        {
            int colorPajaro;
            if(forzarColorNido)
            {
                colorPajaro = colorNido;
            } else
            {
                // El color no es igual al de justo antes
                do
                {
                    colorPajaro = Random.Range(0, 4);
                } while (colorPajaro == _anteriorColor && colorPajaro != colorNido);
            }

            _pajarosDistintos++;
            // Every fourth bird is forced to the nest colour, so the player never waits long for a
            // bird they can use. The counter is not reset when forzarColorNido already chose that
            // colour.
            if(_pajarosDistintos > 3)
            {
                colorPajaro = colorNido;
                _pajarosDistintos = 0;
            }
            
            _anteriorColor = colorPajaro;

            intentoCorrecto = false;
            // Bounded by the pool size so a full pool, where no bird is inactive, ends the search
            // instead of looping forever; the index keeps advancing so the next search starts
            // after the last bird tried.
            int contadorFallos = 0;
            do
            {
                intentoCorrecto = _pajaros[_indicePajaro].Arrancar(_velocidadPajaros * Random.Range(0.3f, 0.8f), colorPajaro);
                contadorFallos++;
                _indicePajaro = (_indicePajaro + 1) % _numPajarosBuffer;
            } while (!intentoCorrecto && contadorFallos < _numPajarosBuffer);

            if(intentoCorrecto)
            {
                _pajarosEnJuego++;
                if (colorPajaro == colorNido)
                {
                    _pajarosCorrectosEnJuego++;
                }
            }

            // El tiempo que tarda en salir un nuevo pájaro
            Invoke("SacarPajaro", 1f);
        }
    }

    public Collider2D GetColliderNido()
    {
        return _nidosActuales._nido._colliderNido;
    }

    // Función para la pantalla de pausa
    // Si está pausado, se activa el collider (_pausaInterruptor), que finaliza la pausa y destruye _pausa
    // Si no está pausado, ya se ha conseguido pausar el juego, por lo que se activa el botón
    public override void SetPausa(bool _pausado = true)
    {
        // Ignored while a pause transition is under way or when no exercise is active.
        if(!Pausando && _jugando)
        {
            if (_pausado)
            {
                // Llamada a Pausa
                if (!_estadoPausa)
                {
                    Pausando = true;                   
                    _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                    _animPausa.SetBool("Pausa", _pausado);
                    _estadoPausa = true;
                    _mm.Pausa(true);
                    // Time is frozen only after 0.4 s, letting the pause window animation play at
                    // normal speed. Pausando blocks re-entry during that window.
                    Invoke("_pausarFin", 0.4f);
                }
            }
            else
            {                
                // Reanudar la partida
                _animPausa = GameObject.Find("VentanaPausa").GetComponent<Animator>();
                _animPausa.SetBool("Pausa", _pausado);
                Time.timeScale = 1;
                _mm.Pausa(false);
                _estadoPausa = false;
            }
        }
    }

    private IEnumerator Desbandada()
    {
        // Releases the nested birds from last to first, one every 0.1 s. _acumulado is reset only
        // after the loop ends.
        for(int i = _acumulado-1; i >= 0; i--)
        {
            _pajarosNido[i].Escapar();
            yield return new WaitForSeconds(0.1f);
        }
        _acumulado = 0;
    }

    private void _pausarFin()
    {
        Time.timeScale = 0;
        Pausando = false;
    }

    private void MostrarNidos()
    {        
        _aparicionNidos.MostrarNidos();
    }

    private void OcultarNidos()
    {
        _aparicionNidos.OcultarNidos();
    }

    public void Final()
    {
        LevelManager.Instance.IrAMenu("Menu");
        AdManager.Instance.ShowInterstitial();
    }
}

// Funciones para los pájaros
public class PajaroContar : MonoBehaviour
{
    private Animator _anim;
    private SpriteRenderer _sr;
    /// <summary>
    /// Life cycle: inactivo → volando (Arrancar) → agarrado (Agarrar) → volando (Soltar), then
    /// anidado or escapando. escapando returns to inactivo off screen.
    /// </summary>
    private enum EstadoPajaro { inactivo, volando, agarrado, anidado, escapando};
    private EstadoPajaro _estado;

    private string[] _coloresPajaro = {"negro", "azul", "rojo", "verde"};

    // Parámetros de movimiento
    private int _escenario;
    private float _velocidad;
    private Vector3 _pos;
    private Vector3 _rot;
    private float _alturaInicial;
    private float _multiplicadorVelocidadEntrada = 2f;
    private int _carril;
    private float _anchuraCarril = 2.2f;
    private float _velocidadCambioCarril = 5f;

    // Cabeceo de entrada
    private float _amplitud;
    private float _frecuencia;
    private float _offset;

    // Cabeceo en el aire
    private float _cabeceoMin = 4f;
    private float _cabeceoMax = 8f;
    private float _frecuenciaA;
    private float _offsetA;
    private float _amplitudA;

    // Parámetros de arrastre y agarre del pájaro para colocar en los nidos
    private int _indexColor = -1;
    private float _tiempoInicioArrastre;
    private const float _limiteToqueCorto = 0.3f;
    private float _alturaInicioArrastre;
    private Vector3 _offsetArrastre = Vector3.zero;

    // Variables del efecto de anidación
    private const float _velocidadAnidacion = 2.5f;
    private float _progresoEfecto;
    private bool _anidando;
    private Vector3 _destinoAnidado;
    private Vector3 _picoAnidado;
    private Vector3 _origenAnidado;
    private int _ordenAnidado;
    private float _anguloInicialAnidado;
    private float _anguloFinalAnidado;

    // Collider
    private Collider2D _collider;

    // Manager
    private ContarManager _manager;

    // Start is called before the first frame update
    void Start()
    {
        _manager = ContarManager.Instance;
    }

    private void Awake()
    {
        _anim = GetComponent<Animator>();
        _sr = GetComponent<SpriteRenderer>();
        _collider = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(_estado == EstadoPajaro.volando)
        {
            // Lane 0 flies towards x = -5 and lane 1 towards x = 5. A lane above 1, set by a short
            // downward flick, flies to the centre and stays there.
            float _limite = 5f * ((_carril == 0) ? -1 : 1);
            // Each lane is 2.2 lower than the previous one, with a vertical sine wobble. Because
            // the height is eased at 5 units/s, lane changes glide.
            float _alturaCarril = _alturaInicial - (_anchuraCarril * _carril) + _amplitud * Mathf.Sin(_pos.x * _frecuencia + _offset);
            if(_carril > 1)
            {
                _limite = 0f;
                Girar(Mathf.Sign(_pos.x));
            }            
            _pos.x = Mathf.MoveTowards(_pos.x, _limite, _multiplicadorVelocidadEntrada * _velocidad * Time.deltaTime);
            _pos.y = Mathf.MoveTowards(_pos.y, _alturaCarril, _velocidadCambioCarril * Time.deltaTime);
            transform.localPosition = _pos;
            _rot.z = _amplitudA * Mathf.Sin(_pos.x * _frecuenciaA + _offsetA);
            transform.eulerAngles = _rot;

            // Volar de forma algo más normal nada más entrar
            if(_pos.x < 0f)
            {
                _multiplicadorVelocidadEntrada = 1f;
            }

            if(_carril <= 1 && Mathf.Abs(_pos.x - _limite) < 0.01f)
            {
                // Ha llegado al límite: cambia de carril y de sentido
                _carril = (_carril + 1) % 2;
                Girar(_carril == 0 ? 1f : -1f);
            }
        } else if(_estado == EstadoPajaro.agarrado)
        {
           
            transform.localPosition = _pos;
        }
        else if(_estado == EstadoPajaro.escapando)
        {
            transform.localPosition += new Vector3(-7f, 7f, 0f) * Time.deltaTime;
            if (_escenario == 2)
            {
                _rot.z += 400f * Time.deltaTime;
            } else
            {
                _rot.z = Mathf.MoveTowardsAngle(_rot.z, -30f, 180f * Time.deltaTime);
            }
            
            transform.eulerAngles = _rot;
            // After leaving past x = -12, the bird returns to the pool at x = 12 in the inactive
            // state. It keeps its theme because ColocacionInicial is called without an argument.
            if(transform.localPosition.x < -12)
            {
                ColocacionInicial();
            }
        }
        else if(_estado == EstadoPajaro.anidado)
        {
            if (_anidando)
            {
                _progresoEfecto += _velocidadAnidacion * Time.deltaTime;
                _rot.z = Mathf.Lerp(_anguloInicialAnidado, _anguloFinalAnidado, _progresoEfecto);
                transform.eulerAngles = _rot;
                // Once the effect completes, the bird faces its final direction and the effect
                // stops updating.
                if (_progresoEfecto > 0.99f)
                {
                    Girar(_escenario == 0 ? -1f : 1f);
                    _progresoEfecto = 1f;
                    _anidando = false;
                }

                // Two-stage arc: the first half rises to the peak point, and the second half drops
                // into the grid seat. The sorting order changes at the midpoint so the bird lands
                // in front of the birds already seated.
                if(_progresoEfecto < 0.5)
                {
                    transform.position = Vector3.Lerp(_origenAnidado, _picoAnidado, _progresoEfecto * 2);
                } else
                {
                    if(_anidando)
                    {
                        Girar(1f);
                    }
                    _sr.sortingOrder = _ordenAnidado;
                    transform.position = Vector3.Lerp(_picoAnidado, _destinoAnidado, (_progresoEfecto - 0.5f) * 2);
                }                
            }

            
        }
    }

    private void Girar(float direccion = 1f)
    {
        Vector3 _escala = transform.localScale;
        _escala.x = direccion * Mathf.Abs(_escala.x);
        transform.localScale = _escala;
    }

    public void ColocacionInicial(int escenario = -1)
    {
        _carril = 0;
        _alturaInicial = 3.5f + Random.Range(-0.5f, 0.5f);
        _pos = new Vector3(12f, _alturaInicial, 0f);
        _rot = Vector3.zero;
        transform.localPosition = _pos;

        if (escenario >= 0)
        {
            _escenario = escenario;
            _anim.SetInteger("escenario", escenario);
            if(escenario == 1)
            {
                _cabeceoMin = 2f;
                _cabeceoMax = 3f;
                transform.localScale = Vector3.one * 0.23f;
            } else if (escenario == 2)
            {
                _cabeceoMin = 2f;
                _cabeceoMax = 5f;
                transform.localScale = Vector3.one * 0.35f;
            }
        }

        _estado = EstadoPajaro.inactivo;
    }

    public bool Arrancar(float velocidad = 2f, int indiceColor = 0)
    {
        bool intento = false;
        if(_estado == EstadoPajaro.inactivo)
        {
            intento = true;
            // Clamped to the last colour so the index stays inside the four-entry palette.
            _indexColor = Mathf.Min(indiceColor, _coloresPajaro.Length - 1);
            _anim.SetInteger("indiceColor", _indexColor);
            _velocidad = velocidad;
            _multiplicadorVelocidadEntrada = 2f;

            _amplitud = Random.Range(0.3f, 0.6f) * ((Random.value > 0.5f)? 1 : -1);
            _frecuencia = Random.Range(0.2f, 1f);
            _offset = Random.Range(0f, 2*Mathf.PI);
            _amplitudA = Random.Range(_cabeceoMin, _cabeceoMax);
            _frecuenciaA = Random.Range(2f, 4f);
            _offsetA = Random.Range(0f, 2 * Mathf.PI);
            _estado = EstadoPajaro.volando;
        }
        
        return intento;
    }

    public bool Agarrar(Vector3 puntoArrastre)
    {
        // Positions are handled relative to the parent, matching the localPosition used in Update.
        puntoArrastre -= transform.parent.position;
        bool agarre = false;
        if(_estado == EstadoPajaro.volando)
        {
            _tiempoInicioArrastre = Time.time;
            _alturaInicioArrastre = _pos.y;
            _sr.sortingOrder = 5;
            // Keeps the grab offset so the bird does not jump its centre under the finger.
            _offsetArrastre = puntoArrastre - _pos;
            _estado = EstadoPajaro.agarrado;
            agarre = true;
            
        }

        return agarre;
    }

    public void Arrastrar(Vector3 posArrastre)
    {
        posArrastre -= transform.parent.position;
        if (_estado == EstadoPajaro.agarrado)
        {
            _pos = posArrastre - _offsetArrastre;
        }
    }

    public void Soltar()
    {
        _sr.sortingOrder = 4;
        _estado = EstadoPajaro.volando;
        float _tiempoArrastre = Time.time - _tiempoInicioArrastre;
        // Dropping onto the nest counts only if the colliders are touching and the nest accepts
        // the bird. A rejected bird has already been told to escape, and the short-tap handling
        // below can still apply.
        if(Physics2D.IsTouching(_collider, _manager.GetColliderNido()) && ComprobarColision(_manager.GetColliderNido()))
        {
            return;
        }

        // A tap shorter than 0.3 s acts as a flick. Moving up more than 0.1 scares the bird away.
        // Moving down more than 0.1 sends it to the centre. A longer drag goes back to lane 0
        // facing right.
        if (_tiempoArrastre < _limiteToqueCorto)
        {
            if (_pos.y - _alturaInicioArrastre > 0.1f)
            {
                Escapar();
            }
            else if(_alturaInicioArrastre - _pos.y > 0.1f)
            {
                _carril = 3;
            }
        }
        else
        {
            _carril = 0;
            Vector3 _escala = transform.localScale;
            _escala.x = Mathf.Abs(_escala.x);
            transform.localScale = _escala;
        }
        
    }

    public void Escapar(bool desdeNido = false)
    {
        // A nested bird was already removed from the in-play counters by LlegadaPajaro.
        if(_estado != EstadoPajaro.anidado)
        {
            _manager.PajaroEscapa(_indexColor);
        }
        Girar(1f);
        _estado = EstadoPajaro.escapando;
    }

    private void Anidar(int orden, Vector3 posNido)
    {
        _progresoEfecto = 0f;
        _estado = EstadoPajaro.anidado;
        _anidando = true;
        // Determinar orden en la fila y columna en la que se sitúa
        float _columna = (orden - 1) % 4 + 1;
        float _fila = (orden - 1) / 4;

        _origenAnidado = transform.position;
        _anguloInicialAnidado = _rot.z;
        // Cambiar su orden Z para que se vea en frente
        _ordenAnidado = -80 + orden;

        if(_escenario == 0)
        {
            _anguloFinalAnidado = Random.Range(-15f, 15f);
            _picoAnidado = posNido + Vector3.up * 2 + Vector3.zero;
            _destinoAnidado = posNido + new Vector3(-1f + _columna * 0.8f,
                                                -1.4f + _fila * 0.7f, 0);
        } else if(_escenario == 1)
        {
            _anguloFinalAnidado = 0f;
            _picoAnidado = posNido + Vector3.up * 1 + Vector3.right * 4;
            _destinoAnidado = posNido + new Vector3(-1f + _columna * 1.1f,
                                                +0.3f - _fila * 0.7f, 0);
        }
        else
        {
            _anguloFinalAnidado = 360 + Random.Range(-25f, 25f);
            _picoAnidado = posNido + Vector3.up * 2 + Vector3.right * 2;
            _destinoAnidado = posNido + new Vector3(-1.2f + _columna * 0.7f,
                                                -1.4f + _fila * 0.7f, 0);
        }

        if(_escenario < 2)
        {
            if(transform.position.x < _picoAnidado.x)
            {
                Girar(-1f);
            }
        }
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Ignores triggers before Start has looked up the manager.
        if (_manager)
        {
            if(_estado == EstadoPajaro.volando)
            {
                ComprobarColision(other);
            }
        }
    }

    private bool ComprobarColision(Collider2D other)
    {
        if (other.tag == "Nido1")
        {
            int _resultado = _manager.LlegadaPajaro(_indexColor, this);
            if (_resultado > 0)
            {
                Anidar(_resultado, other.transform.position);
            }
            else if (_resultado == -1)
            {
                Escapar();
            } else
            {
                Escapar();
                return false;
            }
            return true;
        }
        return false;
    }
}

// Script del botón para saltar el tutorial
public class SkipTutorialContar : BotonGenerico
{
    // Pulsación para saltar el tutorial
    protected override bool ProcesarPulsacion()
    {
        LevelManager.Instance.SaltarTutorial();
        return true;
    }
}
