/*
 * Builds the menu scene: a touch-driven camera and input, a HUD, the main menu, five stages with
 * their game buttons and toys, and finally a MenuManager. Pieces are created first and kept in
 * locals so their references can be handed to MenuManager's fields and to the components that use
 * them. The main menu and stage roots are created at the top level and then re-parented under
 * MenuManager. The Animators get their clip events as the objects are made. MenuManager's own
 * clips place the camera, report the banner, start purchases, hand out stars and check unlocks.
 */
using UnityEngine;

/// <summary>
/// Stand-in for the "Menu" scene. The main menu sits round x = -30 (where ColocarCamara parks the
/// camera), the five stages to the right of x = 20 (StageManager.ColocarStage puts them one screen
/// and a gap apart). The HUD follows the camera (HijoCamara). Panels that slide in when a clip plays
/// (flags, settings, age screen, purchase screen) wait above the screen, where taps by name reach
/// them. MenuManager's object is made last, so its Start runs after the others', and the rest is put
/// under it (CambiarIdioma re-translates the Localizators in its children; ActivarBichosMenu moves
/// the animals in them).
/// </summary>
public static class Menu
{
    /// <summary>The stages' names (keys of the string table).</summary>
    public static readonly string[] Escenarios = { "Granja", "Colegio", "Parque", "Circo", "Selva" };

    /// <summary>
    /// Fourteen language codes. Each one gets a flag, placed at x = -6.5 + i, so the row runs from
    /// -6.5 to 6.5.
    /// </summary>
    public static readonly string[] Idiomas = { "es", "en", "it", "fr", "de", "pt", "sv", "no", "ru", "fi", "da", "cs", "ct", "ko" };

    // The game buttons of each stage, in activation order (3 a stage): the game each Entrada loads
    // reads the data of its stage (Globos only has data for stages 0, 1 and 4).
    private static readonly string[][] s_juegos =
    {
        new[] { "Minijuego2", "Minijuego3", "Minijuego5" },   // Contar, Globos, reloj
        new[] { "Minijuego4", "Minijuego1", "Minijuego6" },   // Puzzle, Rompecabezas, Memory
        new[] { "Minijuego2", "Minijuego4", "Minijuego6" },
        new[] { "Minijuego5", "Minijuego1", "Minijuego2" },
        new[] { "Minijuego3", "Minijuego4", "Minijuego6" },
    };

    /// <summary>
    /// Order matters here: every object MenuManager refers to is created before it, and its object
    /// is created last.
    /// </summary>
    public static void Construir()
    {
        Camera camara = Escena.Camara(true);
        camara.gameObject.Con<TouchCamera>().maxSpeed = 20;   // a swipe across the screen (17.8 units) in a second
        Escena.Entrada();

        // HUD, which follows the camera: the stage view's controls, the star frame, the cards, the
        // purchase screen and the stage-change tutorial.
        GameObject hud = Escena.Objeto("HUD");
        hud.Con<HijoCamara>();
        GameObject hudStages = Escena.Objeto("HUDStages", hud.transform);
        // The back button is kept 0.8 from the left edge, and the album button mirrors it through
        // AlinearHUD with Izquierda false and the same 0.8.
        GameObject atras = BotonMenu("atras", hudStages.transform, -7.5f, 4.2f).gameObject;
        AjusteBorde borde = atras.Con<AjusteBorde>();
        borde._lado = AjusteBorde.Lado.izquierdo;
        borde._distancia = 0.8f;
        // The two arrows sit at ±7.3, each with its own side's proportion component.
        BotonMenu("flecha-izquierda", hudStages.transform, -7.3f, 0).gameObject.Con<proporcion_izquierda>();
        BotonMenu("flecha-derecha", hudStages.transform, 7.3f, 0).gameObject.Con<proporcion_alineacioder>();
        AlinearHUD alinear = Escena.Boton<BotonAbrirColeccion>("BotonColeccion", hudStages.transform, 7.5f, -4.1f).gameObject.Con<AlinearHUD>();
        alinear.Izquierda = false;
        alinear.Distancia = 0.8f;
        Escena.Boton<BotonAbrirCompra>("BotonAbrirCompraEscenario", hudStages.transform, -7.5f, -4.1f);

        GameObject indicador = Escena.Objeto("IndicadorEscena", hudStages.transform, 0, 4.3f);
        IndicadorEscena indicadorEscena = indicador.Con<IndicadorEscena>();
        indicadorEscena.pivoteElementos = indicador;
        indicadorEscena.stageNames = Escenarios;
        // The stage title starts as the first stage's key, Granja, 0.6 units below the indicator.
        indicadorEscena.stageTitle = Escena.Traducido("TituloEscenario", indicador.transform, Escenarios[0], 0, -0.6f);
        indicadorEscena.luces = new SpriteRenderer[Escenarios.Length];
        for (int i = 0; i < Escenarios.Length; i++)
            indicadorEscena.luces[i] = Escena.Dibujo(Escena.Objeto("Luz" + i, indicador.transform, -1.2f + i * 0.6f, 0), "luz");

        GameObject marco = Escena.Objeto("MarcoEstrellas", hudStages.transform, 4.5f, 4.2f);
        Escena.Dibujo(marco, "marcoEstrellas");
        // The star count text starts at "0", 0.6 right of the frame.
        Escena.Texto("TextoEstrellas", marco.transform, "0", 0.6f, 0);
        ContadorEstrellas contador = marco.Con<ContadorEstrellas>();
        contador.Celebracion = Particulas("CelebracionEstrellas", marco.transform);
        // Five delivered-star objects, each with its sprite hidden and its own arrival particles.
        for (int i = 0; i < 5; i++)
        {
            GameObject e = Escena.Objeto("EstrellaEntregada" + i, marco.transform);
            Escena.Dibujo(e, "estrella").enabled = false;
            e.Con<EstrellaEntregada>().ParticulasLlegada = Particulas("LlegadaEstrella", e.transform);
        }

        GameObject tutorial = Escena.Objeto("TutorialCambioEscenario", hudStages.transform);
        ChangeStageTutorial cambio = tutorial.Con<ChangeStageTutorial>();
        cambio._spriteForeground = Escena.Objeto("FondoTutorial", tutorial.transform);
        Escena.Dibujo(cambio._spriteForeground, "fondoTutorial");
        // The tutorial's background and finger both start inactive.
        cambio._spriteForeground.SetActive(false);
        cambio._spriteFinger = Escena.Dibujo(Escena.Objeto("Dedo", tutorial.transform, 5, -1), "dedo");
        cambio._spriteFinger.gameObject.SetActive(false);

        // Cards: the one reached is shown over the HUD, with a button to the album.
        GameObject cromos = Escena.Objeto("Cromos", hud.transform);
        cromos.Con<Animator>();
        Particulas("FXCromoConseguido", cromos.transform);
        // One notification for each Datos.Cromos entry, in the same order, matched by Nombre.
        NotificacionCromo[] notificaciones = new NotificacionCromo[Datos.Cromos.Length];
        for (int i = 0; i < notificaciones.Length; i++)
        {
            GameObject c = Escena.Objeto(Datos.Cromos[i].Nombre, cromos.transform, 0, 0.5f);
            Escena.Dibujo(c, Datos.Cromos[i].Nombre, 10);
            Escena.Boton<BotonAbrirColeccion>("BotonColeccionCromo", c.transform, 2.5f, -2.5f);
            // Each card object is named after its card, drawn at sort order 10 with its own album
            // button, and starts hidden.
            c.SetActive(false);
            notificaciones[i] = new NotificacionCromo { Nombre = Datos.Cromos[i].Nombre, ObjetoCromo = c };
        }

        // Purchase screen (clips AparicionCompra / DesaparicionCompra), waiting above the screen.
        GameObject compra = Escena.Objeto("PantallaCompra", hud.transform, 0, 12);
        // A purchase button with radius 1. Its waiting overlay, at sort order 20, starts inactive,
        // as does the restore button's overlay.
        BotonCompra botonCompra = Escena.Boton<BotonCompra>("BotonCompra", compra.transform, 0, -1, 1);
        botonCompra._esperaComprar = Escena.Objeto("EsperaCompra", compra.transform);
        Escena.Dibujo(botonCompra._esperaComprar, "esperaCompra", 20);
        botonCompra._esperaComprar.SetActive(false);
        BotonRestaurar restaurar = Escena.Boton<BotonRestaurar>("BotonRestaurar", compra.transform, 3, -3);
        restaurar._esperaRestaurar = Escena.Objeto("EsperaRestaurar", compra.transform);
        restaurar._esperaRestaurar.SetActive(false);
        // The price label starts as "..." until EtiquetaPrecio sets it.
        Escena.Texto("EtiquetaPrecio", compra.transform, "...", 0, 1).gameObject.Con<EtiquetaPrecio>();
        BotonMenu("volver-compra", compra.transform, -7, 4);
        BotonMenu("salir", compra.transform, 7, 4);

        // The transition buddy waits 12 units below, inside the HUD, and is passed to
        // MenuManager._buddyTransicion.
        GameObject transicion = Escena.Objeto("BuddyTransicion", hud.transform, 0, -12);
        transicion.Con<Animator>();

        // Main menu.
        GameObject principal = Escena.Objeto("MenuPrincipal", null, -30, 0);
        Escena.Dibujo(principal, "fondoMenu", -10);
        Escena.Dibujo(Escena.Objeto("Logo", principal.transform, 0, 2.2f), "logoJuego");
        // BotonMenu first sets Entrada to the name, and this line replaces it with "Play".
        // BotonIdioma, BotonConfig, BotonNivel, BotonPlayEdad and BotonAtrasEdad are overridden
        // the same way.
        BotonMenu("BotonPlay", principal.transform, 0, -0.8f, 1.2f).Entrada = "Play";
        BotonEntrada idioma = BotonMenu("BotonIdioma", principal.transform, -7.5f, 4);
        idioma.Entrada = "idioma";
        // The language and settings buttons get Animators, whose clips bring in the flags and the
        // settings panel.
        idioma.gameObject.Con<Animator>();
        BotonEntrada config = BotonMenu("BotonConfig", principal.transform, 7.5f, 4);
        config.Entrada = "config";
        config.gameObject.Con<Animator>();
        BotonMenu("valora", principal.transform, 6, 4);
        BotonMenu("cinematica", principal.transform, -6, 4);
        GameObject botonNivel = BotonMenu("BotonNivel", principal.transform, 0, 4).gameObject;
        botonNivel.GetComponent<BotonEntrada>().Entrada = "cambiarNivel";
        Localizator nivel = Escena.Traducido("IndicadorNivel", botonNivel.transform, "Básico", 0, -0.7f);
        // This purchase button is passed to MenuManager as BuyButtonMain.
        GameObject comprarPrincipal = Escena.Boton<BotonAbrirCompra>("BotonAbrirCompra", principal.transform, -7.5f, -2.5f).gameObject;
        Promocion(principal.transform);

        // Flags (clip of BotonIdioma's bool Mostrando).
        Bandera[] banderas = new Bandera[Idiomas.Length];
        for (int i = 0; i < Idiomas.Length; i++)
        {
            // Flags sit 12 units up, one unit apart, with a radius of 0.45.
            BotonIdioma b = Escena.Boton<BotonIdioma>("Bandera_" + Idiomas[i], principal.transform, -6.5f + i, 12, 0.45f);
            b.Idioma = Idiomas[i];
            // Each Bandera records whatever sprite the button's SpriteRenderer holds right after
            // Escena.Boton creates it.
            banderas[i] = new Bandera { Idioma = Idiomas[i], Boton = b.GetComponent<SpriteRenderer>().sprite };
        }

        // Settings (clip of BotonConfig's trigger Cambiar).
        GameObject ajustes = Escena.Objeto("Ajustes", principal.transform, 0, 15);
        // The four settings buttons run from x = -3 to 3 in steps of 2. The audio button's sprite
        // and its text, which starts as "Audio\nactivado", go to MenuManager.
        BotonEntrada audio = BotonMenu("audio-config", ajustes.transform, -3, 0);
        EasyFontTextMesh textoAudio = Escena.Traducido("TextoAudio", audio.transform, "Audio\nactivado", 0, -0.8f).GetComponent<EasyFontTextMesh>();
        BotonMenu("creditos-config", ajustes.transform, -1, 0);
        BotonMenu("masJuegos-config", ajustes.transform, 1, 0);
        BotonMenu("atras-config", ajustes.transform, 3, 0);

        // Age screen (triggers AparecerPantallaEdad / OcultarPantallaEdad).
        GameObject edad = Escena.Objeto("PantallaSeleccionaEdad", principal.transform, 0, 19);
        // The age screen waits 19 units up.
        edad.Con<Animator>();
        Escena.Texto("TextoNumeroAnos", edad.transform, "", 0, 2);
        Escena.Objeto("IndicadorParpadeante", edad.transform, 0, 2).Con<MeshRenderer>();
        // Ten digit buttons, Edad0 to Edad9, at x = -4.5 to 4.5, one unit apart.
        for (int i = 0; i < 10; i++) BotonMenu("Edad" + i, edad.transform, -4.5f + i, 0, 0.45f);
        BotonMenu("EdadBorrar", edad.transform, 6, 0);
        BotonEntrada playEdad = BotonMenu("BotonPlayEdad", edad.transform, 0, -2.5f);
        playEdad.Entrada = "PlayEdad";
        // The play and back buttons of the age screen start untappable, with their colliders off.
        // Play's child sprite and back's sprite both start hidden.
        playEdad.GetComponent<CircleCollider2D>().enabled = false;
        Escena.Dibujo(Escena.Objeto("BotonPlayEdadSprite", playEdad.transform), "play").enabled = false;
        BotonEntrada atrasEdad = BotonMenu("BotonAtrasEdad", edad.transform, -6, 2.5f);
        atrasEdad.Entrada = "AtrasEdad";
        atrasEdad.GetComponent<CircleCollider2D>().enabled = false;
        atrasEdad.GetComponent<SpriteRenderer>().enabled = false;
        GameObject[] seleccionados = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three checks at x = -2, 0 and 2 become SeleccionadoBasico, SeleccionadoIntermedio
            // and SeleccionadoDificil, all starting inactive.
            seleccionados[i] = Escena.Objeto("SeleccionadoNivel" + i, edad.transform, -2 + 2 * i, -4);
            Escena.Dibujo(seleccionados[i], "check");
            seleccionados[i].SetActive(false);
        }

        // The moving animals: MenuManager's trigger, left of the main menu, sends them back to where
        // the truck starts.
        GameObject desfile = Escena.Objeto("Desfile", principal.transform, 0, -3.8f);
        foreach (string animal in new[] { "camionMenu", "leonMenu", "perroMenu", "cerdoMenu", "gatoMenu" })
        {
            // childCount is read before Objeto adds the new child. The truck sits at 12.5, and the
            // lion, dog, pig and cat come after at 8.5, 4.5, 0.5 and -3.5.
            GameObject a = Escena.Objeto(animal, desfile.transform, animal == "camionMenu" ? 12.5f : 12.5f - 4 * desfile.transform.childCount, 0);
            Escena.Dibujo(a, animal, 5);
            // Each animal gets a 2D collider and a body, so it can hit MenuManager's box.
            a.Con<BoxCollider2D>();
            a.Con<Rigidbody2D>();
            a.Con<MovimientoElementosMenu>();
        }
        GameObject buddyMenu = Escena.Objeto("BuddyMenu", principal.transform, 4, -2);
        Escena.Dibujo(buddyMenu, "buddy");
        // -1 marks the menu buddy, while stage buddies get their stage index.
        buddyMenu.Con<BuddyAnimations>().escenario = -1;
        // BuddyEsperando fires three seconds into the menu buddy's default clip.
        Escena.Animador(buddyMenu).AddEvent("", 3f, "BuddyEsperando");

        // The stages and what sits on them.
        GameObject escenarios = Escena.Objeto("Escenarios");
        // One stage for each row of s_juegos, five in all.
        for (int i = 0; i < s_juegos.Length; i++) Escenario(i, escenarios.transform);
        GameObject nuevoJuego = Escena.Objeto("IndicadorNuevoJuego", escenarios.transform, 0, 2);
        Escena.Dibujo(nuevoJuego, "nuevoJuego");
        // The new-game marker starts hidden and is passed to MenuManager.
        nuevoJuego.SetActive(false);
        GameObject ultimo = Escena.Objeto("IndicadorUltimoJuego", escenarios.transform);
        // The last-game indicator's Animator starts disabled, and its two arrows, at x = -1 and 1,
        // start hidden.
        ultimo.Con<Animator>().enabled = false;
        ultimo.Con<IndicadorUltimoJuego>();
        for (int i = 0; i < 2; i++) Escena.Dibujo(Escena.Objeto("Flecha" + i, ultimo.transform, -1 + 2 * i, 1), "flecha", 8).enabled = false;
        // Two clouds at x = 14 and 24, drawn behind at sort order -5, each moved by mov_nubes.
        foreach (string n in new[] { "Nube1", "Nube2" }) Escena.Dibujo(Escena.Objeto(n, null, n == "Nube1" ? 14 : 24, 3.5f), "nube", -5).gameObject.Con<mov_nubes>();

        // MenuManager, last, with its clips' events.
        GameObject mmObjeto = Escena.Objeto("MenuManager");
        principal.transform.SetParent(mmObjeto.transform);
        // Reparenting puts both roots under MenuManager, so its child searches reach them.
        escenarios.transform.SetParent(mmObjeto.transform);
        BoxCollider2D reciclaje = mmObjeto.Con<BoxCollider2D>();
        // A 1 by 2 box centred at x = -40.5 and y = -3.8, level with the parade row, which sits
        // 3.8 below the main menu.
        reciclaje.offset = new Vector2(-40.5f, -3.8f);
        reciclaje.size = new Vector2(1, 2);
        MenuManager mm = mmObjeto.Con<MenuManager>();
        mm.indicadorEscena = indicadorEscena;
        mm.HUDStages = hudStages;
        mm.BuyButtonMain = comprarPrincipal;
        mm.BotonNivel = botonNivel;
        mm.notificacionCromos = notificaciones;
        mm.indicadorNuevoJuego = nuevoJuego;
        mm.Banderas = banderas;
        mm.PantallaCompra = compra;
        mm.SeleccionadoBasico = seleccionados[0];
        mm.SeleccionadoIntermedio = seleccionados[1];
        mm.SeleccionadoDificil = seleccionados[2];
        mm._spriteAudio = audio.GetComponent<SpriteRenderer>();
        mm._textoAudio = textoAudio;
        mm.AudioOn = Escena.Imagen("audioOn");
        mm.AudioOff = Escena.Imagen("audioOff");
        mm._buddyTransicion = transicion;

        Animator animador = mmObjeto.Con<Animator>();
        // The camera is placed just after each clip starts. BannerMostrado gets 0 on the main menu
        // and 1 after a stage change or a return.
        animador.AddEvent("MenuPrincipal", 0.01f, "ColocarCamara");
        animador.AddEvent("MenuPrincipal", 0.01f, "BannerMostrado", 0);
        // Purchases are initialised half a second into MenuPrincipal.
        animador.AddEvent("MenuPrincipal", 0.5f, "InicializarCompras");
        animador.AddEvent("CambiarEscenario", 0.5f, "ColocarCamara");
        animador.AddEvent("CambiarEscenario", 0.6f, "BannerMostrado", 1);
        animador.AddEvent("CambiarEscenario", 1f, "ComprobarDesbloqueos");
        animador.AddEvent("VolverDePuzzle", 0.01f, "ColocarCamara");
        animador.AddEvent("VolverDePuzzle", 0.1f, "BannerMostrado", 1);
        // On return from a game, stars are handed out at 0.5 seconds, before the unlock check at
        // 2.5.
        animador.AddEvent("VolverDePuzzle", 0.5f, "EntregarEstrellas");
        animador.AddEvent("VolverDePuzzle", 2.5f, "ComprobarDesbloqueos");
        // AdelantarRisaBuddy runs 0.2 seconds into IrAEscena.
        animador.AddEvent("IrAEscena", 0.2f, "AdelantarRisaBuddy");
    }

    // A stage: its StageManager, its background and game buttons (StageAlignment, placed from the
    // stage's right edge), its padlock if it is premium-only, and its toy and buddy.
    private static void Escenario(int i, Transform padre)
    {
        // Stages sit at x = 20 + 22i, giving 20, 42, 64, 86 and 108, and their children use
        // negative offsets from there.
        GameObject stage = Escena.Objeto("Escenario" + i, padre, 20 + 22 * i, 0);
        StageManager sm = stage.Con<StageManager>();
        sm.stageNumber = i;
        // Stages 2, 3 and 4 are premium-only and get a padlock 16 units left, at sort order 15,
        // with its own Animator.
        sm.soloPremium = i >= 2;
        if (sm.soloPremium)
        {
            sm.candado = Escena.Objeto("CandadoEscenario" + i, stage.transform, -16, 0);
            Escena.Dibujo(sm.candado, "candadoEscenario", 15);
            sm.candado.Con<Animator>();
        }
        GameObject fondo = Escena.Objeto("Fondo" + i, stage.transform, -8, 0);
        // The stage background is drawn at sort order -10, 8 units left of the stage.
        Escena.Dibujo(fondo, "fondoEscenario" + i, -10);
        fondo.Con<StageAlignment>();
        for (int k = 0; k < 3; k++)
        {
            // Three buttons at x = -12, -8 and -4, 1.5 below centre, each with radius 1.
            Boton b = Escena.Boton<Boton>(s_juegos[i][k], stage.transform, -12 + 4 * k, -1.5f, 1);
            b.gameObject.Con<StageAlignment>();
            b.gameObject.Con<Animator>();
            b.Entrada = s_juegos[i][k];
            b.Escenario = i;
            // Tematica cycles with i % 3, so stages 3 and 4 reuse themes 0 and 1.
            b.Tematica = i % 3;
            // activationOrder counts across stages: stage 1's third button gets 3 × 1 + 2 = 5.
            b.activationOrder = 3 * i + k;
            // Each button's padlock is a child at (0.6, 0.6), drawn at sort order 6.
            b.candado = Escena.Objeto("Candado", b.transform, 0.6f, 0.6f);
            Escena.Dibujo(b.candado, "candado", 6);
        }
        GameObject buddy = Escena.Objeto("Buddy" + i, stage.transform, -3, 1.5f);
        buddy.Con<StageAlignment>();
        Escena.Dibujo(buddy, "buddy");
        buddy.Con<BuddyAnimations>().escenario = i;
        Animator ab = buddy.Con<Animator>();
        ab.AddEvent("", 4f, "BuddyRisa");
        // Every stage buddy laughs at 4 seconds. At 6 seconds, stage 0's buddy blows bubbles and
        // the others eat.
        ab.AddEvent("", 6f, i == 0 ? "BuddyPompa" : "BuddyComiendo");
        if (i == 0)
        {
            // Only stage 0 gets the PomperoLayer event, with argument 3, and the bubble-wand
            // child.
            ab.AddEvent("", 6f, "PomperoLayer", 3);
            Escena.Dibujo(Escena.Objeto("BuddyPompero", buddy.transform, 0.5f, 0.5f), "pompero");
        }
        // Each stage's toy is added last.
        Juguete(i, stage.transform);
    }

    // The toy of each stage, with the events of its clip (tap trigger or idle clip).
    private static void Juguete(int i, Transform stage)
    {
        GameObject j;
        Animator an;
        // Stages 0 and 1 get tap boxes, 2 a rocking horse with its own rider, 3 a drum, and any
        // other index the slide. All sit 14 units left of the stage.
        switch (i)
        {
            case 0:
                BotonCajaMagia caja = Escena.Boton<BotonCajaMagia>("BotonCajaMagia", stage, -14, 2);
                j = caja.gameObject;
                an = caja._anim = j.Con<Animator>();
                caja._particulas = Particulas("ParticulasMagia", j.transform);
                caja._particulas2 = Particulas("ParticulasMagia2", j.transform);
                // The magic box turns particles on at 0.3 seconds, plays joy at 0.5 and turns
                // particles off at 2 seconds into CajaMagiaSeparar.
                an.AddEvent("CajaMagiaSeparar", 0.3f, "ActivarParticulasMagia");
                an.AddEvent("CajaMagiaSeparar", 0.5f, "PlayAlegria");
                an.AddEvent("CajaMagiaSeparar", 2f, "DesactivarParticulasMagia");
                break;
            case 1:
                BotonCajaPajaros pajaros = Escena.Boton<BotonCajaPajaros>("BotonCajaPajaros", stage, -14, 2);
                j = pajaros.gameObject;
                an = pajaros._anim = j.Con<Animator>();
                pajaros._particulas = Particulas("ParticulasPajaros", j.transform);
                pajaros._particulas2 = Particulas("ParticulasPajaros2", j.transform);
                // The bird box runs the same particle pair over HacerMagia, but without a joy
                // event.
                an.AddEvent("HacerMagia", 0.3f, "ActivarParticulasMagia");
                an.AddEvent("HacerMagia", 2f, "DesactivarParticulasMagia");
                break;
            case 2:
                j = Escena.Objeto("Caballito", stage, -14, 1);
                Escena.Dibujo(j, "caballito");
                an = j.Con<Animator>();
                GameObject jinete = Escena.Objeto("BuddyCaballito", j.transform, 0, 0.5f);
                Escena.Dibujo(jinete, "buddy");
                j.Con<BotonCaballito>()._animBuddy = jinete.Con<Animator>();
                // The horse's default clip makes the rider breathe at 2 seconds and stop at 5.
                an.AddEvent("", 2f, "BuddyRespira");
                an.AddEvent("", 5f, "BuddyParado");
                break;
            case 3:
                j = Escena.Objeto("Tambor", stage, -14, 1);
                Escena.Dibujo(j, "tambor");
                an = j.Con<Animator>();
                // The drum's button drives the same Animator, which sounds the coconut at 5
                // seconds.
                j.Con<BotonTambor>()._anim = an;
                an.AddEvent("", 5f, "SonarCoco");
                break;
            default:
                j = Escena.Objeto("Tobogan", stage, -14, 1);
                Escena.Dibujo(j, "tobogan");
                an = j.Con<Animator>();
                BotonTobogan tobogan = j.Con<BotonTobogan>();
                tobogan._particulas = Particulas("ExplosionTobogan", j.transform);
                tobogan._particulasTobogan = Particulas("ParticulasTobogan", j.transform);
                // The slide's default clip starts its particles at 5 seconds, bursts and plays joy
                // at 6, and stops the particles at 7.
                an.AddEvent("", 5f, "ActivarParticulasTobogan");
                an.AddEvent("", 6f, "ActivarExplosion");
                an.AddEvent("", 6f, "PlayAlegria");
                an.AddEvent("", 7f, "DesactivarParticulasTobogan");
                break;
        }
        // Every toy, from any case, is aligned to its stage.
        j.Con<StageAlignment>();
    }

    // The cross-promotion icon (thisApp 3): its BotonEntrada gets the Entrada "enlaceaN".
    private static void Promocion(Transform padre)
    {
        // The promotion icon sits at (7.5, -2.5), mirroring BotonAbrirCompra at (-7.5, -2.5), with
        // a 1.5 square box on the button layer.
        GameObject p = Escena.Objeto("PromocionCruzada", padre, 7.5f, -2.5f);
        p.layer = Escena.CapaBotones;
        p.Con<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        p.Con<BotonEntrada>();
        promocioncruzadaManager promo = p.Con<promocioncruzadaManager>();
        promo.thisApp = 3;
        // Four icons are supplied, and thisApp = 3 is passed with them.
        promo.IconMonter = Escena.Imagen("iconoMonter");
        promo.IconDinoTim = Escena.Imagen("iconoDinoTim");
        promo.IconBuddySchool = Escena.Imagen("iconoBuddySchool");
        promo.IconMathLand = Escena.Imagen("iconoMathLand");
        promo.bg = Escena.Dibujo(p, "fondoPromocion");
        // The icon sprite starts empty at sort order 1 above the background. The two text lines
        // sit one unit above and one unit below.
        promo.icon = Escena.Dibujo(Escena.Objeto("IconoPromocion", p.transform), null, 1);
        promo.text1 = Escena.Texto("TextoPromocion1", p.transform, "", 0, 1).gameObject;
        promo.text2 = Escena.Texto("TextoPromocion2", p.transform, "", 0, -1).gameObject;
    }

    // A menu button named after its Entrada (or given one after).
    private static BotonEntrada BotonMenu(string nombre, Transform padre, float x, float y, float radio = 0.5f)
    {
        // The default radius is 0.5. Entrada is set to the name, so a caller that needs another
        // Entrada must assign it afterwards.
        BotonEntrada b = Escena.Boton<BotonEntrada>(nombre, padre, x, y, radio);
        b.Entrada = nombre;
        return b;
    }

    private static ParticleSystem Particulas(string nombre, Transform padre)
    {
        GameObject go = Escena.Objeto(nombre, padre);
        // A MeshRenderer is added before the ParticleSystem, on its own child object under padre.
        go.Con<MeshRenderer>();
        return go.Con<ParticleSystem>();
    }
}
