using UnityEngine;

/// <summary>
/// Stand-in for the "reloj" scene: answer before the clock (stage 0) or the metronome (other
/// stages) runs out. RelojManager with its animator, the clock and the metronome with their
/// backgrounds, the operation sign (OperacionText, centro, ladoder, ladoizq, IndicadorColor), the
/// count shown inside the clock (MuestraContar), four answer balloons (ResultadoReloj, layer 10)
/// over their four positions, and the parts every game shares, with the victory and defeat windows
/// and the skip button's end (ClipsJuego). One parameter set a level:
/// parametrosA for the clock, parametrosB for the metronome.
/// </summary>
public static class Reloj
{
    const int CapaGlobos = 10;

    /// <summary>Seconds the clock or metronome moves before TimeoutEjercicio.</summary>
    public const float DuracionReloj = 10f;

    public static void Construir()
    {
        PartesJuego partes = PartesJuego.Construir<SkipTutorialReloj>(true);

        GameObject manager = Escena.Objeto("RelojManager");
        Animator anim = manager.Con<Animator>();
        anim.AddEvent("", 0.5f, "PlayWhoses");
        anim.AddEvent("", 1f, "ComprobarTutorial");
        // ComprobarTutorial plays the tutorial's end (from 90%): its last events start the game.
        foreach (string tutorial in new[] { "GlobosTutorialConteo", "GlobosTutorialCuentas" })
            PartesJuego.FinTutorial(anim, tutorial, 4.5f, 5f);
        anim.AddEvent("BienTotal", 0f, "MostrarVentana", "PantallaVictoria");
        anim.AddEvent("PartidaPerdida", 0f, "MostrarVentana", "PantallaDerrota");
        anim.AddEvent("PartidaPerdida", 3f, "Final");
        manager.Con<ClipsJuego>();
        RelojManager rm = manager.Con<RelojManager>();
        rm.nombreAnaliticas = "Reloj";
        rm._mascaraGlobos = 1 << CapaGlobos;
        rm._muestraResultado = partes.Resultado;

        rm.relojes = new[] { Temporizador("Reloj", out rm._animReloj), Temporizador("Metronomo", out rm._animMetronomo) };
        rm.fondos = new GameObject[2];
        rm.fondos[0] = Escena.Objeto("FondoReloj", null, 0, 0, 5);
        Escena.Dibujo(rm.fondos[0], "FondoReloj", -10);
        rm.fondos[1] = Escena.Objeto("FondoMetronomo", null, 0, 0, 5);
        Escena.Dibujo(rm.fondos[1], "FondoMetronomo", -10);

        GameObject indicador = Escena.Objeto("Indicador", null, 0, 3f);
        Escena.Texto("OperacionText", indicador.transform, "");
        foreach (string pieza in new[] { "centro", "ladoder", "ladoizq" })
            Escena.Dibujo(Escena.Objeto(pieza, indicador.transform), pieza).enabled = false;
        Escena.Dibujo(Escena.Objeto("IndicadorColor", indicador.transform), "IndicadorColor");

        MuestraContar contar = Escena.Objeto("MuestraContar", null, 0, 1f).Con<MuestraContar>();
        contar._prefabElemento = Escena.Prefab("Elemento");
        contar._prefabElemento.Con<SpriteRenderer>();
        rm._muestraContar = contar;

        rm._opciones = new ResultadoReloj[4];
        rm._posicionesResultados = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            float x = -4.5f + i * 3f;
            rm._posicionesResultados[i] = Escena.Objeto("PosicionResultado" + (i + 1), null, x, -2.5f).transform;
            rm._opciones[i] = Globo("Globo" + (i + 1), x, -2.5f);
        }

        rm.parametrosA = new[]
        {
            Ajuste(AjusteParametrosSO.TipoOperacion.conteo, 5, 0),
            Ajuste(AjusteParametrosSO.TipoOperacion.suma, 6, 5),
            Ajuste(AjusteParametrosSO.TipoOperacion.resta, 10, 5),
        };
        rm.parametrosB = new[]
        {
            Ajuste(AjusteParametrosSO.TipoOperacion.suma, 5, 4),
            Ajuste(AjusteParametrosSO.TipoOperacion.resta, 9, 5),
            Ajuste(AjusteParametrosSO.TipoOperacion.multiplicacion, 5, 5),
        };
    }

    // The clock or the metronome: its animation moves for DuracionReloj seconds, with the fright
    // and the laugh near the end; the game starts it part of the way through by its speed.
    static GameObject Temporizador(string nombre, out Animator anim)
    {
        GameObject go = Escena.Objeto(nombre, null, 0, 1f);
        Escena.Dibujo(go, nombre);
        anim = go.Con<Animator>();
        anim.AddEvent("RelojJuegoMovimiento", DuracionReloj - 3f, "SonarSusto");
        anim.AddEvent("RelojJuegoMovimiento", DuracionReloj - 1f, "SonarRisa");
        anim.AddEvent("RelojJuegoMovimiento", DuracionReloj, "TimeoutEjercicio");
        go.Con<EjercicioReloj>();
        return go;
    }

    // An answer balloon: hidden until the first exercise; the text, burst and feedback are children.
    static ResultadoReloj Globo(string nombre, float x, float y)
    {
        GameObject go = Escena.Objeto(nombre, null, x, y);
        go.layer = CapaGlobos;
        CircleCollider2D col = go.Con<CircleCollider2D>();
        col.radius = 1f;
        col.enabled = false;
        Escena.Dibujo(go, "Globo", 100).enabled = false;
        ResultadoReloj r = go.Con<ResultadoReloj>();
        r.textoGlobo = Escena.Texto("TextoGlobo", go.transform, "");
        GameObject explosion = Escena.Objeto("Explosion", go.transform);
        explosion.Con<MeshRenderer>();
        r.explosionGlobo = explosion.Con<ParticleSystem>();
        r.feedbackPositivo = Escena.Objeto("FeedbackPositivo", go.transform).Con<Animator>();
        r.feedbackNegativo = Escena.Objeto("FeedbackNegativo", go.transform).Con<Animator>();
        return r;
    }

    // One level's parameters, the same at every difficulty but the clock's starting point.
    static AjusteParametrosSO Ajuste(AjusteParametrosSO.TipoOperacion tipo, int maximo1, int maximo2)
    {
        return new AjusteParametrosSO
        {
            name = "Reloj" + tipo,
            tipoOperacion = tipo,
            operando1Min = new[] { 1, 1, 1, 1, 1, 1 },
            operando1Max = new[] { maximo1, maximo1, maximo1, maximo1, maximo1, maximo1 },
            operando2Min = new[] { 1, 1, 1, 1, 1, 1 },
            operando2Max = new[] { maximo2, maximo2, maximo2, maximo2, maximo2, maximo2 },
            velocidad = new[] { 0, 1, 2, 3, 4, 5 },
            numeroElementos = new[] { 3, 4, 4, 4, 4, 4 },
        };
    }
}
