using UnityEngine;

/// <summary>
/// What every game scene shares: the camera, InputManager, the pause button and window (resume and
/// leave), the skip-tutorial button, the three lives, the result sign (MuestraResultado), the
/// victory screen with its times, stars and button, and the defeat screen. Windows that slide in
/// during the game wait above the screen (y = 12 to 16), where the host's taps by name still reach
/// them, within the 20 units of InputManager's ray from a perspective camera; ClipsJuego brings them in.
/// </summary>
public class PartesJuego
{
    public Camera Camara;
    public Animator VentanaPausa;
    public Vidas Vidas;
    public MuestraResultado Resultado;
    public GameObject PantallaVictoria;
    public GameObject PantallaDerrota;
    public BotonGenerico SaltarTutorial;

    /// <summary>Builds the shared parts; buttons get 3D colliders when the camera is a perspective one.</summary>
    public static PartesJuego Construir<TSaltar>(bool ortografica) where TSaltar : BotonGenerico, new()
    {
        PartesJuego j = new PartesJuego();
        bool tresD = !ortografica;
        j.Camara = Escena.Camara(ortografica);
        Escena.Entrada();

        GameObject hud = Escena.Objeto("HUD");
        Boton<BotonSumar>(tresD, "BotonPausa", hud.transform, -7.5f, 4.2f)._entrada = "EntrarPausa";
        j.SaltarTutorial = Boton<TSaltar>(tresD, "BotonSaltarTutorial", hud.transform, 7.5f, -4.2f);

        GameObject pausa = Escena.Objeto("VentanaPausa", null, 0, 14);
        j.VentanaPausa = pausa.Con<Animator>();
        Escena.Traducido("TituloPausa", pausa.transform, "Pausa", 0, 1.5f);
        Boton<BotonSumar>(tresD, "BotonReanudar", pausa.transform, -1.5f, 0)._entrada = "SalirPausa";
        Boton<BotonAbandonar>(tresD, "BotonAbandonar", pausa.transform, 1.5f, 0);

        GameObject vidas = Escena.Objeto("Vidas", hud.transform, 6f, 4.2f);
        j.Vidas = vidas.Con<Vidas>();
        j.Vidas._vidas = new Vida[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject v = Escena.Objeto("Vida" + (i + 1), vidas.transform, i * 0.8f, 0);
            Escena.Dibujo(v, "vida");
            j.Vidas._vidas[i] = v.Con<Vida>();
        }

        GameObject resultado = Escena.Objeto("MuestraResultado", null, 0, 1.5f);
        resultado.Con<Animator>();
        resultado.Con<MeshRenderer>();
        resultado.Con<EasyFontTextMesh>();
        Escena.Dibujo(Escena.Objeto("Tick", resultado.transform), "tick");
        j.Resultado = resultado.Con<MuestraResultado>();

        j.PantallaVictoria = Escena.Objeto("PantallaVictoria", null, 0, 12);
        Escena.Traducido("TituloVictoria", j.PantallaVictoria.transform, "¡Muy bien!", 0, 2.5f);
        Escena.Texto("Minutos", j.PantallaVictoria.transform, "0", -1, 1);
        Escena.Texto("Segundos", j.PantallaVictoria.transform, "00", 1, 1);
        Escena.Texto("NumeroEstrellas", j.PantallaVictoria.transform, "0", 0, 0);
        Boton<BotonVictoria>(tresD, "BotonVictoria", j.PantallaVictoria.transform, 0, -1.5f)._escena = "Menu";

        j.PantallaDerrota = Escena.Objeto("PantallaDerrota", null, 0, 16);
        Escena.Traducido("TituloDerrota", j.PantallaDerrota.transform, "¡Oh, no!", 0, 1);
        return j;
    }

    /// <summary>
    /// The events that end a tutorial clip: the whistle and the skip button's leaving (ClipsJuego)
    /// at silbato seconds, the game's start (PreparacionEscena) at juego seconds.
    /// </summary>
    public static void FinTutorial(Animator animador, string clip, float silbato, float juego)
    {
        animador.AddEvent(clip, silbato, "PlaySilbato");
        animador.AddEvent(clip, silbato, "OcultarObjeto", "BotonSaltarTutorial");
        animador.AddEvent(clip, juego, "PreparacionEscena");
    }

    public static T Boton<T>(bool tresD, string nombre, Transform padre, float x, float y) where T : BotonGenerico, new()
    {
        return tresD ? Escena.Boton3D<T>(nombre, padre, x, y) : Escena.Boton<T>(nombre, padre, x, y);
    }
}

/// <summary>
/// Stands in for what the games' clips move and hide. Put beside the LevelManager whose Animator
/// holds the clip events: "MostrarVentana" (with a window's name) brings a waiting window to the
/// middle of the screen, "OcultarObjeto" (with a name) turns that object off, as the skip-tutorial
/// button goes when the tutorial ends.
/// </summary>
public class ClipsJuego : MonoBehaviour
{
    private void MostrarVentana(string nombre)
    {
        GameObject go = GameObject.Find(nombre);
        if (go) go.transform.position = Vector3.zero;
    }

    private void OcultarObjeto(string nombre)
    {
        GameObject go = GameObject.Find(nombre);
        if (go) go.SetActive(false);
    }
}
