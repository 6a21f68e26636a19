/*
 * Exercises the Menu scene through the host: the start-up layout, the age keypad and level,
 * language, sound and links, the stage carousel and its locks, the return from a won game, sticker
 * and new-game unlocks, the store, ads and decoration. EnMenu starts the host with the cinematic
 * already seen and waits 5 s for the menu, and VolverDeJuego writes what a won game would leave
 * behind and reloads the menu. Stage positions follow one rule: the first stage sits at x 20 and
 * each next one lies 10 × 1280 / 720 + 4 ≈ 21.78 further on, so stage 2 is at about 63.56. Tests
 * that change statics or the culture put them back in finally blocks.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The Menu scene through the host: main menu, stages, the return from a game, shop and decoration.</summary>
public class MenuTests : Prueba
{
    // Starts the host with the cinematic seen (and an age and level, if given) and waits for the menu.
    private void EnMenu(int edad = 0, int nivel = -1)
    {
        DatosJuego.Cinematica = true;
        // The default age of 0 leaves the saved age and level as they are.
        if (edad > 0)
        {
            DatosJuego.Edad = edad;
            DatosJuego.Nivel = nivel;
        }
        Arrancar();
        Engine.Wait(5f);
    }

    [Fact]
    public void Arranque_ElMenuPrincipalSaleSinErrores()
    {
        EnMenu();
        Assert.Equal("Menu", Engine.ActiveSceneName);
        Assert.Contains("[analitica] MenuCargado", Salida.ToString());
        // The main menu keeps the camera at x -30, before the stage view.
        Assert.Equal(-30f, Camera.main.transform.position.x);
        Assert.Null(Anfitrion.Buscar("HUDStages"));
        Assert.Null(Anfitrion.Buscar("BotonNivel"));
        Assert.False(TouchCamera.Instance.active);
        Assert.Equal(5, StageManager.stageManagers.Count);
        Assert.Equal(20f, Anfitrion.Buscar("Fondo0").transform.position.x, 2);
        // The second background sits one stage step further on, at about 41.78.
        Assert.Equal(20f + 10 * 1280f / 720f + 4, Anfitrion.Buscar("Fondo1").transform.position.x, 2);
        Assert.Equal("0", ContadorEstrellas.Instance.TextoNumeroEstrellas.Text);
        Assert.Empty(Engine.Errors);
    }

    private static string Texto(string nombre) { return Anfitrion.Buscar(nombre).GetComponent<EasyFontTextMesh>().Text; }

    private static string Imagen(string nombre) { return Anfitrion.Buscar(nombre).GetComponent<SpriteRenderer>().sprite.name; }

    [Fact]
    public void MenuPrincipal_EdadIdiomaSonidoValorarYCreditosConToques()
    {
        EnMenu();
        Ordenes("tocar BotonPlay", "tocar BotonPlayEdad", "tocar Edad0");
        Assert.Equal(0, DatosJuego.Edad);
        Assert.Equal("", Texto("TextoNumeroAnos"));
        Ordenes("tocar Edad7", "tocar Edad3", "tocar Edad5");
        // The keypad keeps at most two digits, so 7, 3, 5 shows "73".
        Assert.Equal("73", Texto("TextoNumeroAnos"));
        Ordenes("tocar EdadBorrar", "tocar Edad7", "tocar BotonPlayEdad");
        Assert.Equal(7, DatosJuego.Edad);
        // Age 7 gives level 1, labelled "Intermediate", and after 4 s the camera is on stage 0.
        Assert.Equal(1, DatosJuego.Nivel);
        Assert.Equal("Intermediate", Texto("IndicadorNivel"));
        Ordenes("esperar 4");
        Assert.Equal(0, GameManager.Instance.Escenario);
        Assert.Equal(20f, Camera.main.transform.position.x, 2);

        Ordenes("tocar atras", "esperar 1", "tocar BotonIdioma", "tocar Bandera_fr");
        // Switching to French changes the level label, the flag sprite and the saved language.
        Assert.Equal("Intermédiaire", Texto("IndicadorNivel"));
        Assert.Equal("Bandera_fr", Imagen("BotonIdioma"));
        Assert.Equal("fr", DatosJuego.Idioma);

        Assert.Contains("[url] market://details", Ordenes("tocar valora"));
        Assert.True(DatosJuego.Valorado);
        Ordenes("tocar BotonConfig", "tocar audio-config");
        // The sound toggle saves the setting, stops the menu music and updates the label and icon.
        Assert.False(DatosJuego.Sonido);
        Assert.False(MusicManager.Instance.MenuMusic.isPlaying);
        Assert.Equal("Son\ndésactivé", Texto("TextoAudio"));
        Assert.Equal("audioOff", Imagen("audio-config"));
        Assert.Contains("[url] https://play.google.com/store/apps/developer", Ordenes("tocar masJuegos-config"));
        Assert.Contains("[escena] creditos", Ordenes("tocar creditos-config", "esperar 2"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Edad_LimitesDeNivelYAtrasGuardaLaEdad()
    {
        EnMenu(4, 0);
        MenuManager mm = MenuManager.Instance;
        // Each pair is an age and the level it gives: 5 → 0, 6 → 1, 7 → 1, 8 → 2.
        foreach (int[] caso in new[] { new[] { 5, 0 }, new[] { 6, 1 }, new[] { 7, 1 }, new[] { 8, 2 } })
        {
            mm.EntradaMenu("cambiarNivel");
            mm.EntradaMenu("EdadBorrar");
            mm.EntradaMenu("Edad" + caso[0]);
            mm.EntradaMenu("PlayEdad");
            Assert.Equal(caso[1], DatosJuego.Nivel);
            // The waits let the move to the stage view, and back again, finish before the next
            // case.
            Engine.Wait(3.2f);
            mm.EntradaMenu("atras");
            Engine.Wait(1f);
        }
        mm.EntradaMenu("cambiarNivel");
        Assert.True(Anfitrion.Buscar("BotonAtrasEdad").GetComponent<CircleCollider2D>().enabled);
        // The back button throws away the typed 5, so the age stays 8 and the level 2.
        Ordenes("tocar EdadBorrar", "tocar Edad5", "tocar BotonAtrasEdad");
        Assert.Equal(8, DatosJuego.Edad);
        Assert.Equal(2, DatosJuego.Nivel);                      // the discarded 5 sets no level
        Assert.Equal("8", Texto("TextoNumeroAnos"));
    }

    [Fact]
    public void Localizar_EspanolClaveDesconocidaYTraduccionVacia()
    {
        // A bare GameManager, with no scene loaded.
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.SeleccionarIdioma("es");
        Assert.Equal("Intermedio", gm.Localizar("Intermedio"));
        // An empty key gives a single space.
        Assert.Equal(" ", gm.Localizar(""));
        gm.SeleccionarIdioma("sv");
        Assert.Equal("Medel", gm.Localizar("Intermedio"));
        // A key that is not found comes back unchanged.
        Assert.Equal("Sin clave", gm.Localizar("Sin clave"));
        ContenedorCadenas cadenas = new ContenedorCadenas();
        cadenas.Cadenas.Add(new Cadena { CadenaES = "Hola", CadenaSV = "" });
        typeof(GameManager).GetField("_cadenas", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gm, cadenas);
        // An empty translation also gives a single space.
        Assert.Equal(" ", gm.Localizar("Hola"));
    }

    [Fact]
    public void Idioma_DelSistemaSoloSinIdiomaGuardado()
    {
        CultureInfo antes = CultureInfo.CurrentUICulture;
        try
        {
            // Each pair is a culture and the language code expected from it; an unsupported
            // culture such as ja-JP falls back to en.
            string[][] casos = { new[] { "sv-SE", "sv" }, new[] { "es-ES", "es" }, new[] { "nb-NO", "no" }, new[] { "zh-TW", "ct" }, new[] { "zh-CN", "cs" }, new[] { "ja-JP", "en" } };
            foreach (string[] caso in casos)
            {
                // The saved preferences are dropped before each case, so the system culture
                // decides.
                PlayerPrefs.FilePath = null;
                CultureInfo.CurrentUICulture = new CultureInfo(caso[0]);
                Assert.Equal(caso[1], DatosJuego.Idioma);
            }
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            // Without dropping the preferences first, the en from the previous case stays and
            // fr-FR is ignored.
            Assert.Equal("en", DatosJuego.Idioma);
        }
        finally { CultureInfo.CurrentUICulture = antes; }
    }

    // What a won game leaves behind (LevelManager.PartidaTerminada and the stars), then the menu.
    private static void VolverDeJuego(int orden, int estrellas)
    {
        // Three games per stage: order 2 belongs to stage 0, and order 3 to stage 1.
        GameManager.Instance.Escenario = orden / 3;
        GameManager.Instance.Estrellas += estrellas;
        // A new game is flagged as pending, as order + 1, only on the first win.
        if (!DatosJuego.GetJugado(orden)) DatosJuego.IndicarNuevoJuegoPendiente = orden + 1;
        DatosJuego.SetJugado(orden);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        Engine.Wait(3f);
    }

    [Fact]
    public void Escenarios_RecorrerCandadosJugarYVolverConEstrellasYCromo()
    {
        EnMenu(7, 1);
        Ordenes("tocar BotonPlay", "esperar 2");
        Assert.Equal(20f, Camera.main.transform.position.x, 2);
        Assert.Equal("Farm", Texto("TituloEscenario"));
        // A leftward drag moves on to the next stage, School.
        Ordenes("arrastrar 27 2 13 2 1", "esperar 2");
        Assert.Equal("School", Texto("TituloEscenario"));
        MenuManager.Instance.MoverAEscenario(0);                // a second move before the first ends: the last one wins
        MenuManager.Instance.MoverAEscenario(2);
        Ordenes("esperar 3");
        // Stage 2 is at 20 + 2 × 21.78 ≈ 63.56.
        Assert.Equal(20f + 2 * (10 * 1280f / 720f + 4), Camera.main.transform.position.x, 2);
        // Four right-arrow taps from stage 2 stop at the last stage, 4.
        for (int i = 0; i < 4; i++) Ordenes("tocar flecha-derecha", "esperar 2");
        Assert.Equal("Jungle", Texto("TituloEscenario"));
        Assert.Equal(4, GameManager.Instance.Escenario);
        Assert.NotNull(Anfitrion.Buscar("CandadoEscenario4"));
        Ordenes("tocar Minijuego3#2", "esperar 2");
        // Tapping a game in a locked stage shows the lock's message instead of loading a scene.
        Assert.True((bool)Anfitrion.Buscar("CandadoEscenario4").GetComponent<Animator>().parameters["MostrarMensaje"]);
        for (int i = 0; i < 4; i++) Ordenes("tocar flecha-izquierda", "esperar 2");
        Assert.Equal(20f, Camera.main.transform.position.x, 2);

        Assert.DoesNotContain("[escena]", Ordenes("tocar Minijuego3", "esperar 2"));
        // A locked game loads nothing and shows the Flecha0 arrow.
        Assert.True(Anfitrion.Buscar("Flecha0").GetComponent<SpriteRenderer>().enabled);
        string salida = Ordenes("tocar Minijuego2", "esperar 1.4");
        Assert.DoesNotContain("[escena]", salida);
        // The scene load follows the tap by between 1.4 and 1.6 s.
        Assert.Contains("[escena] Contar", Ordenes("esperar 0.2"));
        Assert.Equal(0, GameManager.Instance.OrdenJuego);

        // Six stars for Contar unlock Cromo1 and open Minijuego3.
        VolverDeJuego(0, 6);
        Assert.Equal("6", Texto("TextoEstrellas"));
        Assert.NotNull(Anfitrion.Buscar("Cromo1"));
        Assert.True(DatosJuego.GetCromo("Cromo1"));
        Assert.False(Anfitrion.Buscar("Minijuego3").transform.Find("Candado").gameObject.activeSelf);
        Assert.Contains("[escena] Coleccion", Ordenes("tocar BotonColeccionCromo", "esperar 2"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StageManager_SoloPremiumCerradoSinPremiumOSinGameManager()
    {
        StageManager sm = new GameObject("Escenario").AddComponent<StageManager>();
        sm.soloPremium = true;
        sm.candado = new GameObject("Candado");
        // Without a GameManager, a premium-only stage stays locked.
        Assert.False(sm.ComprobarDesbloqueo());
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        Assert.False(sm.ComprobarDesbloqueo());
        Assert.True(sm.candado.activeSelf);
        // A locked stage opens no game.
        Assert.False(sm.IntentarAbrirJuego(0));
        gm.Premium = true;
        Assert.True(sm.ComprobarDesbloqueo());
        Assert.False(sm.candado.activeSelf);
        Assert.True(sm.IntentarAbrirJuego(0));
        gm.Premium = false;
        sm.soloPremium = false;
        Assert.True(sm.ComprobarDesbloqueo());
    }

    [Fact]
    public void Boton_AbiertoSoloTrasGanarElAnteriorYElSiguienteResaltado()
    {
        DatosJuego.SetJugado(0);
        DatosJuego.SetJugado(1);
        EnMenu(7, 1);
        Ordenes("tocar BotonPlay", "esperar 2");
        // With orders 0 and 1 won, these three buttons are unlocked and Minijuego4 stays locked.
        foreach (string n in new[] { "Minijuego2", "Minijuego3", "Minijuego5" })
            Assert.False(Anfitrion.Buscar(n).transform.Find("Candado").gameObject.activeSelf);
        Assert.True(Anfitrion.Buscar("Minijuego4").transform.Find("Candado").gameObject.activeSelf);
        Assert.False(Anfitrion.Buscar("Minijuego3").GetComponent<Animator>().parameters.ContainsKey("Elegido"));
        Assert.True(Anfitrion.Buscar("Minijuego5").GetComponent<Animator>().parameters.ContainsKey("Elegido"));
        // Minijuego5 carries the Elegido highlight and is the last-game button.
        Assert.Same(Anfitrion.Buscar("Minijuego5").transform, IndicadorUltimoJuego.BotonUltimoJuego);

        Ordenes("tocar flecha-derecha", "esperar 2");
        // Tapping the locked Minijuego4 loads nothing, the stage is 0 again, and the indicator
        // sits on Minijuego5.
        Assert.DoesNotContain("[escena]", Ordenes("tocar Minijuego4", "esperar 2"));
        Assert.Equal(0, GameManager.Instance.Escenario);
        Assert.Equal(Anfitrion.Buscar("Minijuego5").transform.position, Anfitrion.Buscar("IndicadorUltimoJuego").transform.position);
    }

    [Fact]
    public void GetClosestPosition_ElEscenarioMasCercanoHastaDosPantallas()
    {
        EnMenu(7, 1);
        MenuManager mm = MenuManager.Instance;
        // ultimo = 20 + 4 × 21.78 ≈ 107.11, the last stage.
        float ancho = 10 * 1280f / 720f, ultimo = 20 + 4 * (ancho + 4), destino;
        // Returns false before the stage view has been entered.
        Assert.False(mm.GetClosestPosition(ultimo, out destino));
        Ordenes("tocar BotonPlay", "esperar 2");
        // 37.78 snaps to the nearest stage, 1, at 41.78.
        Assert.True(mm.GetClosestPosition(20 + ancho, out destino));
        Assert.Equal(20 + ancho + 4, destino, 3);
        Assert.Equal(1, GameManager.Instance.Escenario);
        // Up to two screen widths past the last stage still snaps to it; half a unit beyond that
        // wraps round to stage 0 at 20.
        mm.GetClosestPosition(ultimo + 2 * ancho - 0.5f, out destino);
        Assert.Equal(ultimo, destino, 3);
        Assert.Equal(4, GameManager.Instance.Escenario);
        mm.GetClosestPosition(ultimo + 2 * ancho + 0.5f, out destino);
        Assert.Equal(20f, destino, 3);
        Assert.Equal(0, GameManager.Instance.Escenario);
    }

    [Fact]
    public void ComprobarDesbloqueos_UnCromoLuegoTutorialYLuegoAvisoDeJuegoNuevo()
    {
        // With 35 stars, Cromo1 to Cromo3 are unlocked but only Cromo3 is shown, with one page to
        // turn.
        DatosJuego.Estrellas = 35;
        EnMenu(7, 1);
        Ordenes("tocar BotonPlay", "esperar 2");
        Assert.NotNull(Anfitrion.Buscar("Cromo3"));
        Assert.Null(Anfitrion.Buscar("Cromo2"));
        Assert.True(DatosJuego.GetCromo("Cromo1") && DatosJuego.GetCromo("Cromo2") && DatosJuego.GetCromo("Cromo3"));
        Assert.False(DatosJuego.GetCromo("Cromo4") || DatosJuego.GetCromo("CromoValorar"));
        Assert.Equal(1, GameManager.Instance.PaginasAPasar);
        Ordenes("tocar flecha-derecha", "esperar 1");
        // Here the right arrow leaves the stage at 0.
        Assert.Equal(0, GameManager.Instance.Escenario);

        DatosJuego.SetJugado(0);
        DatosJuego.SetJugado(1);
        // Winning order 2 for the first time shows the Dedo hand instead of Cromo4 and records
        // SabeCambiarDeEscena.
        VolverDeJuego(2, 1);
        Assert.Null(Anfitrion.Buscar("Cromo4"));
        Assert.NotNull(Anfitrion.Buscar("Dedo"));
        Assert.True(DatosJuego.SabeCambiarDeEscena);

        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        Engine.Wait(3f);
        Assert.Null(Anfitrion.Buscar("Dedo"));
        // On the next load the new-game indicator appears at stage 1 (about 41.78), the pending
        // flag clears, and the menu opens on that stage.
        Assert.Equal(20 + 10 * 1280f / 720f + 4, Anfitrion.Buscar("IndicadorNuevoJuego").transform.position.x, 2);
        Assert.Equal(0, DatosJuego.IndicarNuevoJuegoPendiente);
        Assert.Equal(1, GameManager.Instance.Escenario);
        Assert.Empty(Engine.Errors);
    }

    // IAPManager keeps the store in statics, which outlive a test's world: start without one.
    private static void TiendaNueva()
    {
        typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void Tienda_PrecioPantallaDeCompraYCompraSinPagar()
    {
        TiendaNueva();
        EnMenu(7, 1);
        // The price label shows "..." until the store answers, about 2 s later.
        Assert.Equal("...", Texto("EtiquetaPrecio"));
        Ordenes("esperar 2");
        Assert.Equal("2,99 €", Texto("EtiquetaPrecio"));
        Ordenes("tocar BotonPlay", "esperar 2", "tocar BotonAbrirCompraEscenario");
        Assert.True(MenuManager.Instance.GetComponent<Animator>().parameters.ContainsKey("AparicionCompra"));
        Assert.False(TouchCamera.Instance.active);
        // Without approval the purchase is refused, and the waiting panel is gone 5.2 s later.
        Assert.Contains("[tienda] compra rechazada", Ordenes("tocar BotonCompra"));
        Assert.NotNull(Anfitrion.Buscar("EsperaCompra"));
        Ordenes("esperar 5.2");
        Assert.Null(Anfitrion.Buscar("EsperaCompra"));
        Assert.False(DatosJuego.Premium);
        // A refused purchase leaves stage 2 locked.
        Assert.False(StageManager.stageManagers[2].Desbloqueado);
        Assert.Null(Anfitrion.Buscar("BotonRestaurar"));
        Ordenes("tocar volver-compra", "esperar 1");
        Assert.Equal(20f, Camera.main.transform.position.x, 2);
        Assert.True(TouchCamera.Instance.active);
        Ordenes("tocar atras", "esperar 1", "tocar BotonAbrirCompra", "tocar salir", "esperar 1");
        // Leaving the main-menu purchase window returns the camera to -30.
        Assert.Equal(-30f, Camera.main.transform.position.x);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Tienda_CompraAprobadaHacePremiumSinAnunciosNiCandados()
    {
        TiendaNueva();
        EnMenu(7, 1);
        try
        {
            // Approval stays on only inside the try; the finally block turns it off and empties
            // the store again for later tests.
            UnityPurchasing.ApprovePurchasesForTest(true);
            Ordenes("tocar BotonPlay", "esperar 2");
            Assert.Contains("[tienda] compra aprobada", Ordenes("tocar BotonAbrirCompraEscenario", "tocar BotonCompra"));
        }
        finally
        {
            UnityPurchasing.ApprovePurchasesForTest(false);
            TiendaNueva();
        }
        Assert.True(DatosJuego.Premium);
        Assert.DoesNotContain("banner mostrado", Ordenes("esperar 3"));
        // The menu has loaded twice: once at start-up and once more after the purchase.
        Assert.Equal(2, Salida.ToString().Split("[escena] Menu").Length - 1);
        Assert.True(StageManager.stageManagers[2].Desbloqueado);
        Assert.Null(Anfitrion.Buscar("CandadoEscenario2"));
        Assert.Null(Anfitrion.Buscar("BotonAbrirCompraEscenario"));
        Ordenes("tocar atras", "esperar 2");
        Assert.Null(Anfitrion.Buscar("BotonAbrirCompra"));
        // Once premium, interstitial requests show nothing.
        for (int i = 0; i < 4; i++) AdManager.Instance.RequestInterstitial();
        Assert.DoesNotContain("intersticial", Salida.ToString());
    }

    [Fact]
    public void Anuncios_PrimerIntersticialTrasTresJuegosLuegoCadaTresYElTiempoSeDetiene()
    {
        Arrancar();
        Engine.Wait(4f);
        for (int juego = 1; juego <= 6; juego++)
        {
            AdManager.Instance.RequestInterstitial();
            AdManager.Instance.ShowInterstitial();
            Engine.Frame();
            // Time stops only when an interstitial shows, on games 3 and 6 (juego % 3 == 0), and
            // it runs again within 2.1 s.
            Assert.Equal(juego % 3 == 0 ? 0f : 1f, Time.timeScale);
            Engine.Wait(2.1f);
            Assert.Equal(1f, Time.timeScale);
        }
        // Six games bring exactly two interstitials, each one closed.
        Assert.Equal(2, Salida.ToString().Split("[anuncio] intersticial mostrado").Length - 1);
        Assert.Equal(2, Salida.ToString().Split("[anuncio] intersticial cerrado").Length - 1);
    }

    [Fact]
    public void Tambor_VuelveASonarAunqueLaMusicaCambieJustoTrasElCoco()
    {
        EnMenu(7, 1);
        // Waits up to 300 frames for the first drum sound before switching music with BotonPlay.
        for (int i = 0; i < 300 && !Salida.ToString().Contains("[sonido] CocoExplosion"); i++) Engine.Frame();
        Assert.Contains("[musica] SelectionMusic0", Ordenes("tocar BotonPlay"));
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        Ordenes("esperar 6");                                   // the drum sounds 5 s into the menu
        // The reloaded menu plays the drum again, two in all.
        Assert.Equal(2, Salida.ToString().Split("[sonido] CocoExplosion").Length - 1);
    }

    private static float X(string nombre) { return Anfitrion.Buscar(nombre).transform.position.x; }

    [Fact]
    public void Decoracion_HudEnLosBordesAnimalesNubesJuguetesYPromocion()
    {
        EnMenu(7, 1);
        float camion = X("camionMenu"), perro = X("perroMenu"), nube = X("Nube1");
        Ordenes("esperar 10");
        // After 10 s the truck has moved more than 10 units left, the dog right and the cloud
        // left.
        Assert.True(X("camionMenu") < camion - 10);
        Assert.True(X("perroMenu") > perro);
        Assert.True(X("Nube1") < nube);
        Assert.Equal("iconoMonter", Imagen("IconoPromocion"));
        Assert.Equal("enlacea1", Anfitrion.Buscar("PromocionCruzada").GetComponent<BotonEntrada>().Entrada);
        Assert.DoesNotContain("[escena]", Ordenes("tocar PromocionCruzada", "esperar 2"));

        Ordenes("tocar BotonPlay", "esperar 2");
        // borde = 5 × 1280 / 720 − 0.8 ≈ 8.09, so the HUD edges sit at 20 ± 8.09.
        float leon = X("leonMenu"), borde = 5 * 1280f / 720f - 0.8f;
        Ordenes("esperar 1");
        // In the stage view the lion stays still.
        Assert.Equal(leon, X("leonMenu"));
        Assert.Same(Camera.main.transform, Anfitrion.Buscar("HUD").transform.parent);
        Assert.Equal(20 - borde, X("atras"), 2);
        Assert.Equal(20 + borde, X("BotonColeccion"), 2);
        // BotonColeccion reaches its edge without an AlinearHUD component.
        Assert.Null(Anfitrion.Buscar("BotonColeccion").GetComponent<AlinearHUD>());
        string salida = Ordenes("tocar BotonCajaMagia", "esperar 1");
        Assert.Contains("[particulas] ParticulasMagia2", salida);
        Assert.Contains("[sonido] Alegria", salida);
        Assert.Empty(Engine.Errors);
    }
}
