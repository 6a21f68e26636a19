/*
 * Drives one puzzle tile that turns its piece a quarter turn per tap and moves the piece out and
 * back during each turn. Start sets a random starting angle, RellenaCaras fills the four faces,
 * and ProcesarPulsacion sets the target angle that Update turns toward. Completing a full turn
 * reports the tile right, and turning away from that position reports it wrong.
 */
using UnityEngine;

public class TileController : MonoBehaviour
{
    public enum TiposPieza
    {
        vertical = 0,
        horizontal = 1,
        cenral = 2
    }
    public float VelocidadGiro = 90f;
    public float Desplazamiento = 0.5f;
    public int PiezasPuzzle = 2;
    public Transform Pieza;
    public TiposPieza TipoPieza;
    public bool Lateral;
    public bool Central;
    public int PosicionPieza;
    public SpriteRenderer[] Opciones;

    bool _girando;
    float _anguloObjetivo;
    float _anguloActual;
    bool _resuelto;
    DidacticoManager _didacticoManager;
    ParticleSystem _fxAcierto;

    private void Awake()
    {
        _didacticoManager = GameObject.Find("DidacticoManager").GetComponent<DidacticoManager>();
        _fxAcierto = GetComponentInChildren<ParticleSystem>();
    }
    // Start is called before the first frame update
    void Start()

    {
        // Random.Range with ints excludes 4, so the start is 90, 180 or 270 degrees and never the
        // solved angle 0.
        int _paso = Random.Range(1, 4);
        _anguloActual = 90 * _paso;
        if (TipoPieza == TiposPieza.horizontal) // laterales
        {
            Pieza.eulerAngles = new Vector3(0, _anguloActual, 0);
        }
        else
        {
            Pieza.eulerAngles = new Vector3( _anguloActual, 0, 0);
        }
    }

    public void RellenaCaras()
    {
        for(int i =0; i<4; i++)
        {
            Opciones[i].sprite = _didacticoManager.ObtenerForma(PosicionPieza, i);
            Opciones[i].color = _didacticoManager.ObtenerColor(i == 0);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (_girando)
        {
            if (_anguloActual < _anguloObjetivo)
            {
                // seguimos girando
                _anguloActual = Mathf.MoveTowards(_anguloActual, _anguloObjetivo, VelocidadGiro * Time.deltaTime);

                if (TipoPieza == TiposPieza.horizontal) // laterales
                {
                    // The factor 1 - |45 - a mod 90| / 45 is 0 at each quarter turn and 1 halfway,
                    // so with Desplazamiento 0.5 the piece is 0.5 out at 45 degrees and back at
                    // 90.
                    Pieza.localPosition = new Vector3(Desplazamiento * (1 - Mathf.Abs(45 - _anguloActual % 90) / 45), 0, 0);
                    Pieza.eulerAngles = new Vector3(0, _anguloActual, 0);
                }
                else if(TipoPieza == TiposPieza.cenral) // centrales
                {
                    // The y offset is 0.25 up at 22.5 degrees and 0.25 down at 67.5 degrees, while
                    // z moves out to -2 at 45 degrees.
                    Pieza.localPosition = new Vector3(0, 0.25f * Mathf.Sin(_anguloActual % 90 * (Mathf.PI / 45)), -2 * (1 - Mathf.Abs(45 -_anguloActual % 90) / 45));
                    Pieza.eulerAngles = new Vector3(_anguloActual, 0, 0);
                }
                else // verticales
                {
                    Pieza.localPosition = new Vector3(0, Desplazamiento*(1-Mathf.Abs(45-_anguloActual%90)/45), 0);
                    Pieza.eulerAngles = new Vector3(_anguloActual, 0, 0);
                }

            }
            else
            {
                // fin
                _girando = false;
                // Reaching 360 means the piece is back at its solved angle, so the angle resets to
                // 0. _resuelto only becomes true when this was the last piece, so tiles stay
                // tappable until the puzzle ends.
                if(_anguloActual >= 360)
                {
                    _anguloActual = 0;
                    _resuelto = _didacticoManager.PosicionCorrecta();
                    if (_fxAcierto)
                        _fxAcierto.Play();
                }
            }
        }
    }
    public void ProcesarPulsacion()
    {
        if (!_didacticoManager.GetPausa() && !_resuelto && !_girando)
        {
            _girando = true;
            if(_anguloActual == 0)
            {
                _didacticoManager.PosicionIncorrecta();
                if (_fxAcierto)
                    _fxAcierto.Stop();
            }
            _anguloObjetivo = _anguloActual + 90;
        }
    }

}
