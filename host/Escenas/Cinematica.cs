using UnityEngine;

/// <summary>
/// Stand-in for the "Cinematica" scene: the first-run cinematic. The six menu animals and the buddies
/// wait with their animators off; the cinematic's timeline (CinematicaManager's Animator) calls its
/// events and ends in CargarMenu. The skip button covers the screen until a first tap shows it; a
/// second tap on it loads the menu. Fundido's fade waits on the camera, transparent. The camera is a perspective one, so taps are 3D ray casts.
/// </summary>
public static class Cinematica
{
    public static void Construir()
    {
        Fundido fundido = Escena.Camara(false).gameObject.Con<Fundido>();
        fundido.FadeTexture = Escena.Imagen("fundido").texture;
        fundido.Alpha = 0;
        Escena.Entrada();

        GameObject manager = Escena.Objeto("CinematicaManager");
        manager.Con<CinematicaManager>();
        Animator linea = manager.Con<Animator>();
        linea.AddEvent("", 0.5f, "ActivarAnimalesBuddy");
        linea.AddEvent("", 2f, "SonarSilbato");
        linea.AddEvent("", 3f, "ActivarMalos");
        linea.AddEvent("", 5f, "CaerCoco", 1);
        linea.AddEvent("", 6f, "DesactivarMalos");
        linea.AddEvent("", 8f, "DesactivarAnimalesBuddy");
        linea.AddEvent("", 9f, "CargarMenu");

        string[] animales = { "leonMenu", "perroMenu", "cerdoMenu", "avionMenu", "gatoMenu", "cocheMenu" };
        for (int i = 0; i < animales.Length; i++)
        {
            GameObject a = Escena.Objeto(animales[i], null, -6 + i * 2.4f, -2.5f);
            Escena.Dibujo(a, animales[i]);
            a.Con<Animator>().enabled = false;
            a.Con<Rigidbody2D>();
            MovimientoElementosMenu m = a.Con<MovimientoElementosMenu>();
            m._movimiento = true;
            m.enabled = false;
        }
        foreach (string n in new[] { "RayPrimo", "LeoPrimo", "DanPrimo", "BuddyColegio" })
        {
            GameObject b = Escena.Objeto(n, null, n == "BuddyColegio" ? 0 : 4, 0);
            Escena.Dibujo(b, n);
            b.Con<Animator>().enabled = false;
        }

        BotonCinematica saltar = Escena.Boton3D<BotonCinematica>("BotonCinematica", null, 6.5f, -3.5f);
        saltar.GetComponent<SpriteRenderer>().enabled = false;
        BoxCollider pantalla = saltar.GetComponent<BoxCollider>();
        pantalla.center = new Vector3(-6.5f, 3.5f, 0);
        pantalla.size = new Vector3(20, 12, 1);
    }
}
