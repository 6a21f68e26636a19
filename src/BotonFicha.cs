/*
 * Album navigation button that fades its sprite in or out when Visible changes and, when pressed,
 * passes its Entrada string to the ColeccionablesManager it finds by name. A press also sets the
 * game's collection theme sprite, if one is assigned, and resets OrdenJuego to -1.
 */
using UnityEngine;

public class BotonFicha : BotonGenerico
{
    public string Entrada; // Entrada que emitirá el botón al ser pulsado
    public Sprite _spriteTema;
    ColeccionablesManager _coleccionablesManager;
    float _alpha = 0, _alphaObjetivo = 1;
    Color _color = Color.white;
    bool _efecto;
    SpriteRenderer _sr;
    bool _visible;
    public bool Visible
    {
        get
        {
            return _visible;
        }

        set
        {
            if (_visible != value)
            {
                _visible = value;
                GetComponent<SphereCollider>().enabled = _visible;
                _alphaObjetivo = _visible ? 1 : 0;
                // The fade restarts from the opposite end, so showing starts at alpha 0 and hiding
                // at 1, even if an earlier fade was only halfway done.
                _alpha = 1 - _alphaObjetivo;
                _efecto = true;
            }
        }
    }

    void Start()
    {
        _coleccionablesManager = GameObject.Find("ColeccionablesManager").GetComponent<ColeccionablesManager>();
        _sr = GetComponent<SpriteRenderer>();
    }
    private void Update()
    {
        if (_efecto && _sr)
        {
            // At 7 alpha units per second, a full fade takes about 0.14 seconds.
            _alpha = Mathf.MoveTowards(_alpha, _alphaObjetivo, Time.deltaTime * 7);
            if (Mathf.Abs(_alpha - _alphaObjetivo) < .01f)
            {
                _alpha = _alphaObjetivo;
                _efecto = false;
            }
            _color.a = _alpha;
            _sr.color = _color;
        }
    }

    override protected bool ProcesarPulsacion()
    {
        if (_spriteTema)
        {
            GameManager.Instance.TemaColeccion = _spriteTema;
        }
        GameManager.Instance.OrdenJuego = -1;
        _coleccionablesManager.EntradaMenu(Entrada);
        return true;
    }
}
