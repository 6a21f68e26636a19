using UnityEngine;

/// <summary>
/// Stand-in for the "Contar" scene: birds of four colours fly across the sky and the child drags
/// those of the nest's colour into the nest, then taps its check button. It holds one nest set, one
/// mother and one sky for each theme (animals, transport, fruit), the bird prefab, one parameter set
/// for each level, and the clip events: ComprobarTutorial at the start, then the tutorial's
/// (PlayWhoses, ActualizarContadorTutorial, AnimarMamasPajaro, OcultarNidos) and its end (PlaySilbato,
/// the skip button off, PreparacionEscena), which the skip button's TutorialEscenarioN plays at once;
/// the victory and defeat windows brought in, and Final after the defeat.
/// </summary>
public static class Contar
{
    private const int CapaPajaros = 8;
    private const int CapaBotonesNidos = 10;
    private static readonly string[] Temas = { "Animales", "Transportes", "Frutas" };
    // The birds' colours, in PajaroContar's order.
    private static readonly string[] NombresColor = { "negro", "azul", "rojo", "verde" };
    private static readonly Color[] Colores = { new Color(0, 0, 0), new Color(0, 0, 1), new Color(1, 0, 0), Color.green };

    public static void Construir()
    {
        PartesJuego partes = PartesJuego.Construir<SkipTutorialContar>(true);

        Escena.Dibujo(Escena.Objeto("Cielo", null, 0, 0, 10), "Cielo", -100);
        Escena.Objeto("PadrePajaros", null, 0, 0.5f);
        AparicionNidos aparicion = Escena.Objeto("Nidos").Con<AparicionNidos>();
        aparicion.posVisible = 0;
        aparicion.posInvisible = -3;

        GameObject go = Escena.Objeto("ContarManager");
        Animator animador = go.Con<Animator>();
        go.Con<ClipsJuego>();
        ContarManager cm = go.Con<ContarManager>();
        cm.nombreAnaliticas = "Contar";
        cm.parametrosTematicaC = Niveles(0);
        cm.parametrosTematicaA = Niveles(1);
        cm.parametrosTematicaB = Niveles(2);
        cm._nidos = new Nidos[3];
        cm.personajes = new GameObject[3];
        cm.Fondos = new Sprite[3];
        for (int t = 0; t < 3; t++)
        {
            cm._nidos[t] = ConjuntoNidos(t, aparicion.transform, out cm.personajes[t]);
            cm.Fondos[t] = Escena.Imagen("Cielo" + Temas[t]);
        }
        cm._prefabPajaro = Pajaro();
        cm._aparicionNidos = aparicion;
        cm._muestraResultado = partes.Resultado;
        cm._mascaraPajaros = 1 << CapaPajaros;
        cm._mascaraBotonesNidos = 1 << CapaBotonesNidos;

        animador.AddEvent("", 1f, "ComprobarTutorial");
        animador.AddEvent("MostrarTutorial", 0.5f, "PlayWhoses");
        animador.AddEvent("MostrarTutorial", 2f, "ActualizarContadorTutorial");
        animador.AddEvent("MostrarTutorial", 2.5f, "AnimarMamasPajaro");
        animador.AddEvent("MostrarTutorial", 4f, "OcultarNidos");
        PartesJuego.FinTutorial(animador, "MostrarTutorial", 5f, 5f);
        for (int t = 0; t < 3; t++) PartesJuego.FinTutorial(animador, "TutorialEscenario" + t, 0f, 0f);
        animador.AddEvent("BienTotal", 0f, "MostrarVentana", "PantallaVictoria");
        animador.AddEvent("PartidaPerdida", 0f, "MostrarVentana", "PantallaDerrota");
        animador.AddEvent("PartidaPerdida", 4f, "Final");
    }

    // Level 0 counts, levels 1 and 2 add; six difficulties each, sums kept at 12 or less.
    private static AjusteParametrosSO[] Niveles(int tema)
    {
        return new[]
        {
            Ajuste(tema, AjusteParametrosSO.TipoOperacion.conteo, new[] { 0, 0, 1, 1, 2, 2 },
                   new[] { 1, 1, 2, 2, 3, 3 }, new[] { 5, 6, 7, 8, 9, 10 }, new int[6], new int[6]),
            Ajuste(tema, AjusteParametrosSO.TipoOperacion.suma, new[] { 0, 1, 1, 2, 2, 3 },
                   new[] { 1, 1, 1, 2, 2, 3 }, new[] { 2, 3, 3, 4, 5, 5 }, new[] { 1, 1, 1, 1, 2, 2 }, new[] { 1, 2, 3, 3, 4, 5 }),
            Ajuste(tema, AjusteParametrosSO.TipoOperacion.suma, new[] { 1, 2, 2, 3, 4, 5 },
                   new[] { 1, 2, 2, 3, 3, 4 }, new[] { 4, 4, 5, 6, 7, 8 }, new[] { 1, 1, 2, 2, 3, 3 }, new[] { 3, 4, 4, 5, 6, 6 }),
        };
    }

    private static AjusteParametrosSO Ajuste(int tema, AjusteParametrosSO.TipoOperacion tipo, int[] velocidad,
                                             int[] min1, int[] max1, int[] min2, int[] max2)
    {
        return new AjusteParametrosSO
        {
            name = "Contar" + Temas[tema] + tipo, tema = (AjusteParametrosSO.Tema)tema, tipoOperacion = tipo, velocidad = velocidad,
            operando1Min = min1, operando1Max = max1, operando2Min = min2, operando2Max = max2,
        };
    }

    // One theme's nest: its texts, colour sample, mother, feedback faces, the check and release
    // buttons and the collider the birds land on (lifted by ContarManager.Start to y 3.2 in the nest,
    // -1.6 on screen: below the birds' two lanes, in the centre lane that a flick sends them to).
    private static Nidos ConjuntoNidos(int tema, Transform padre, out GameObject personaje)
    {
        GameObject conjunto = Escena.Objeto("Nidos" + Temas[tema], padre);
        Transform nido = Escena.Objeto("Nido", conjunto.transform, 0, -4.8f).transform;
        Escena.Dibujo(nido.gameObject, "Nido" + Temas[tema]);
        Nido n = new Nido();
        n._textoOperacion = Escena.Texto("TextoOperacion", nido, "", -4.5f, 2.5f);
        n._interrogacion = Escena.Texto("Interrogacion", nido, "?", -2.5f, 2.5f);
        n._fondoCantidad = Escena.Dibujo(Escena.Objeto("FondoCantidad", nido, 0, 1), "FondoCantidad");
        n._textoCantidad = Escena.Texto("TextoCantidad", nido, "", 0, 1);
        n._muestraColor = Escena.Dibujo(Escena.Objeto("MuestraColor", nido, -4.5f, 1.5f), null);
        n._madre = Escena.Dibujo(Escena.Objeto("Madre", nido, 2, 0.5f), "Madre" + Temas[tema]);
        n._feedbackPositivo = Escena.Objeto("FeedbackPositivo", nido, -1, 3.2f).Con<Animator>();
        n._feedbackNegativo = Escena.Objeto("FeedbackNegativo", nido, 1, 3.2f).Con<Animator>();
        n._botonComprobar = BotonNido("BotonNido1", nido, 4).Con<Animator>();
        n._spriteDedo = Escena.Dibujo(Escena.Objeto("Dedo", nido, 4.5f, 0.5f), "Dedo");
        BotonNido("SoltarNido1", nido, -2.5f);
        GameObject colliderNido = Escena.Objeto("Nido1", nido);
        colliderNido.tag = "Nido1";
        colliderNido.Con<CircleCollider2D>().radius = 1.2f;
        n._colliderNido = colliderNido.GetComponent<CircleCollider2D>();

        personaje = Escena.Objeto("Mama" + Temas[tema], conjunto.transform, 6.5f, -2);
        Escena.Dibujo(personaje, "Mama" + Temas[tema]);
        personaje.Con<Animator>();

        Nidos ns = new Nidos { _objetoPadre = conjunto, _nido = n, Colores = Colores, VariantesColor = new Sprite[4] };
        for (int i = 0; i < 4; i++) ns.VariantesColor[i] = Escena.Imagen("Pajaro" + Temas[tema] + "_" + NombresColor[i]);
        return ns;
    }

    // A nest button is a collider tagged with its own name on the nest-button layer (ContarManager
    // tests it; it is no BotonGenerico).
    private static GameObject BotonNido(string nombre, Transform nido, float x)
    {
        GameObject b = Escena.Objeto(nombre, nido, x, 1.3f);
        b.tag = nombre;
        b.layer = CapaBotonesNidos;
        b.Con<CircleCollider2D>().radius = 0.6f;
        Escena.Dibujo(b, nombre);
        return b;
    }

    private static GameObject Pajaro()
    {
        GameObject p = Escena.Prefab("Pajaro");
        p.layer = CapaPajaros;
        p.transform.localScale = Vector3.one * 0.3f;
        Escena.Dibujo(p, "Pajaro", 4);
        p.Con<Animator>();
        p.Con<CircleCollider2D>().radius = 2f;
        p.Con<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        p.Con<PajaroContar>();
        return p;
    }
}
