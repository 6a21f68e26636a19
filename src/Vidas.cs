using UnityEngine;

public class Vidas : MonoBehaviour
{

    bool _sinVidas;
	int _vidasRestantes = 3;

    static Vidas _sVidas = null;
    public Vida[] _vidas;

    public static Vidas Instance { get { return _sVidas; } }

    void Awake()
    {
        _sVidas = this;
    }

    //Si no se necesita vidas (en las pruebas)
    public bool SinVidas
    {
        get { return _sinVidas; }
        set
        {
            // Hides every heart when there are no lives, shows them all otherwise.
            _sinVidas = value;
            foreach (Vida vida in _vidas)
            {
                vida.Ocultar(_sinVidas);
            }

        }

    }

    //Número de vidas que nos quedan
    public int VidasRestantes { get { return _vidasRestantes; } }

    //Pierde una vida
    public int QuitarVida()
    {
        // No change in no-lives mode or once lives reach zero.
        if (_vidasRestantes > 0 && !_sinVidas)
        {
            _vidasRestantes--;
            // After the decrement the count equals the index of the heart to drop, e.g. 3 lives to
            // 2 drops _vidas[2].
            _vidas[VidasRestantes].DestruirVida();
        }

        return _vidasRestantes;
    }
}
