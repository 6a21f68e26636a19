/*
 * Builds the balloon game: the shared game parts, a sky, the operation panel, a counting sample of
 * up to nine pictures, a tagged wall 8 units up and a GlobosManager that receives all of them. The
 * manager gets three parameter sets from Parametros, a balloon prefab from Globo and five sky
 * backgrounds. CapaGlobos links the prefab's layer to the manager's hit mask. The manager's
 * Animator runs the tutorial checks and endings, and opens the victory or defeat window, with
 * Final three seconds into PartidaPerdida.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Stand-in for the "Globos" scene: the parts every game shares, the sky, the operation panel (text,
/// frame pieces, colour circle), the pictures to count, the balloon prefab, a wall above the screen
/// that pops escaping balloons, and GlobosManager with its parameter sets and clip events.
/// </summary>
public static class Globos
{
    /// <summary>
    /// The balloon prefab is put on this layer, and the manager's mask is built from it, so the
    /// prefab's layer and the mask always agree.
    /// </summary>
    public const int CapaGlobos = 8;

    // Per level (index 3 at age 7): A for stage 0, B for stage 1, C for stage 4.
    private static readonly AjusteParametrosSO.TipoOperacion[][] s_tipos =
    {
        new[] { AjusteParametrosSO.TipoOperacion.colores, AjusteParametrosSO.TipoOperacion.conteo, AjusteParametrosSO.TipoOperacion.suma, AjusteParametrosSO.TipoOperacion.resta },
        new[] { AjusteParametrosSO.TipoOperacion.colores, AjusteParametrosSO.TipoOperacion.conteo, AjusteParametrosSO.TipoOperacion.resta, AjusteParametrosSO.TipoOperacion.multiplicacion },
        new[] { AjusteParametrosSO.TipoOperacion.colores, AjusteParametrosSO.TipoOperacion.conteo, AjusteParametrosSO.TipoOperacion.suma, AjusteParametrosSO.TipoOperacion.combinadas },
    };

    public static void Construir()
    {
        // The returned parts provide j.Resultado, which becomes the manager's result display.
        PartesJuego j = PartesJuego.Construir<SkipTutorialGlobos>(true);

        Escena.Dibujo(Escena.Objeto("Cielo", null, 0, 0, 10), "cielo");

        GameObject panel = Escena.Objeto("PanelOperacion", null, 0, 3.8f);
        Escena.Texto("OperacionTexto", panel.transform, "").gameObject.Con<Localizator>().LocalizeOnEnable = false;
        Escena.Dibujo(Escena.Objeto("centro", panel.transform), "operacionCentro");
        // The frame pieces sit 2 units on each side of the centre, and the colour circle sits 3
        // units right, all inside the panel at y = 3.8.
        Escena.Dibujo(Escena.Objeto("ladoder", panel.transform, 2f), "operacionDerecha");
        Escena.Dibujo(Escena.Objeto("ladoizq", panel.transform, -2f), "operacionIzquierda");
        Escena.Dibujo(Escena.Objeto("IndicadorColor", panel.transform, 3f), "circuloColor");

        GameObject elemento = Escena.Prefab("ElementoContar");
        elemento.Con<SpriteRenderer>();
        MuestraContar contar = Escena.Objeto("MuestraContar", null, 0, 2.6f).Con<MuestraContar>();
        contar._prefabElemento = elemento;
        // Nine equals the largest operando1Max, the one at difficulty 5.
        contar._maximoElementos = 9;

        GameObject pared = Escena.Objeto("ColliderPared", null, 0, 8f);
        pared.tag = "ColliderPared";
        // The box is 40 wide and 2 high, centred 8 units above the origin.
        pared.Con<BoxCollider2D>().size = new Vector2(40, 2);

        GameObject go = Escena.Objeto("GlobosManager");
        GlobosManager gm = go.Con<GlobosManager>();
        gm.nombreAnaliticas = "Globos";
        gm.parametrosA = Parametros(s_tipos[0]);
        gm.parametrosB = Parametros(s_tipos[1]);
        gm.parametrosC = Parametros(s_tipos[2]);
        gm._muestraContar = contar;
        gm._muestraResultado = j.Resultado;
        // 1 << 8 is 256, a mask that selects only layer 8.
        gm._mascaraGlobos = 1 << CapaGlobos;
        gm._formasGlobo = new[] { Escena.Imagen("globo1"), Escena.Imagen("globo2") };
        gm._prefabGlobo = Globo();
        // Five backgrounds, cieloEscenario0 through cieloEscenario4.
        gm.Fondos = Enumerable.Range(0, 5).Select(i => Escena.Imagen("cieloEscenario" + i)).ToArray();

        go.Con<ClipsJuego>();

        Animator an = Escena.Animador(go);
        // Both events are on the default clip: PlayWhoses at half a second and ComprobarTutorial
        // at one second.
        an.AddEvent("", 0.5f, "PlayWhoses");
        an.AddEvent("", 1f, "ComprobarTutorial");
        PartesJuego.FinTutorial(an, "MostrarTutorial", 8f, 8.5f);
        // Each of the three tutorial clips is closed through FinTutorial between 0.95 and 1
        // second.
        foreach (string estado in new[] { "GlobosTutorialColores", "GlobosTutorialConteo", "GlobosTutorialCuentas" })
            PartesJuego.FinTutorial(an, estado, 0.95f, 1f);
        an.AddEvent("BienTotal", 0f, "MostrarVentana", "PantallaVictoria");
        an.AddEvent("PartidaPerdida", 0f, "MostrarVentana", "PantallaDerrota");
        an.AddEvent("PartidaPerdida", 3f, "Final");
    }

    // The same ranges for every type: speeds 0..5 and three to six balloons by difficulty.
    private static AjusteParametrosSO[] Parametros(AjusteParametrosSO.TipoOperacion[] tipos)
    {
        // One set per operation type, so A, B and C each hold four.
        AjusteParametrosSO[] p = new AjusteParametrosSO[tipos.Length];
        for (int i = 0; i < p.Length; i++)
        {
            // Each array is indexed by difficulty 0 to 5. At difficulty 2 the first operand ranges
            // from 1 to 5, the second and third from 1 to 4, the speed is 2 and there are four
            // balloons. The name joins "Globos" to the enum name, for example Globossuma.
            p[i] = new AjusteParametrosSO
            {
                name = "Globos" + tipos[i],
                tipoOperacion = tipos[i],
                operando1Min = new[] { 1, 1, 1, 1, 1, 1 },
                operando1Max = new[] { 3, 4, 5, 6, 8, 9 },
                operando2Min = new[] { 1, 1, 1, 1, 1, 1 },
                operando2Max = new[] { 2, 3, 4, 5, 6, 8 },
                operando3Min = new[] { 1, 1, 1, 1, 1, 1 },
                operando3Max = new[] { 2, 3, 4, 5, 6, 8 },
                velocidad = new[] { 0, 1, 2, 3, 4, 5 },
                numeroElementos = new[] { 3, 4, 4, 5, 6, 6 },
            };
        }
        return p;
    }

    private static GameObject Globo()
    {
        GameObject g = Escena.Prefab("Globo");
        g.layer = CapaGlobos;
        g.Con<SpriteRenderer>().enabled = false;            // popped until ResetearGlobo
        CircleCollider2D col = g.Con<CircleCollider2D>();
        col.radius = 1.5f;
        // The collider also starts disabled, to match the hidden sprite.
        col.enabled = false;
        // A kinematic body is not moved by gravity or forces, so the balloon moves only when code
        // moves it.
        g.Con<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        GloboDidactico globo = g.Con<GloboDidactico>();
        globo.textoGlobo = Escena.Texto("TextoGlobo", g.transform, "");
        GameObject explosion = Escena.Objeto("ExplosionGlobo", g.transform);
        explosion.Con<Renderer>();
        globo.explosionGlobo = explosion.Con<ParticleSystem>();
        globo.feedbackPositivo = Escena.Objeto("FeedbackPositivo", g.transform).Con<Animator>();
        globo.feedbackNegativo = Escena.Objeto("FeedbackNegativo", g.transform).Con<Animator>();
        // A single shine sprite, offset 0.4 right and 0.6 up.
        globo.brillos = new[] { Escena.Dibujo(Escena.Objeto("Brillo", g.transform, 0.4f, 0.6f), "brillo") };
        return g;
    }
}
