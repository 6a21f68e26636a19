/*
 * Drives the counting game end to end through the host's scripted commands, then calls
 * ContarManager, AjusteParametrosSO and Sorteos directly. Helpers read the scene by object name:
 * the nest's colour index from its sample sprite, the nest's count text, screen positions, and a
 * bird's private state through reflection. Pajaro polls until a usable flying bird appears, and
 * LlevarAlNido drags it onto the first nest. With these, the long test counts birds in until the
 * parsed sum is reached and presses the check button. The last tests feed hand-built parameter
 * objects to SortearOperacion 400 times and check the range of the results.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The "Contar" game: birds dragged into the nest, the check button, lives, pause, victory and defeat.</summary>
public class ContarTests : Prueba
{
    /// <summary>
    /// ColorNido returns an index into this array, and that index is compared with each bird
    /// animator's "indiceColor", so the order here must match the game's colour indices; a name
    /// missing from the array gives -1 and no bird matches the nest.
    /// </summary>
    private static readonly string[] ColoresPajaro = { "negro", "azul", "rojo", "verde" };

    /// <summary>
    /// Takes the part of the MuestraColor sprite name after its first underscore and looks it up in
    /// ColoresPajaro, so a sprite named "x_azul" gives 1.
    /// </summary>
    private static int ColorNido() { return System.Array.IndexOf(ColoresPajaro, GameObject.Find("MuestraColor").GetComponent<SpriteRenderer>().sprite.name.Split('_')[1]); }
    private static string Cantidad() { return GameObject.Find("TextoCantidad").GetComponent<EasyFontTextMesh>().Text; }
    private static Vector3 Pantalla(string nombre) { return Camera.main.WorldToScreenPoint(GameObject.Find(nombre).transform.position); }

    /// <summary>
    /// Looked up once for the class; if PajaroContar has no instance field _estado, GetField
    /// returns null and every Estado call throws.
    /// </summary>
    private static readonly FieldInfo EstadoPajaro = typeof(PajaroContar).GetField("_estado", BindingFlags.NonPublic | BindingFlags.Instance);
    /// <summary>
    /// Compares by ToString, so the tests match state names such as "volando" and "escapando".
    /// </summary>
    private static string Estado(Component pajaro) { return EstadoPajaro.GetValue(pajaro.GetComponent<PajaroContar>()).ToString(); }

    // A flying bird in sight and clear of the others, of the nest's colour or of another one (waits for one).
    private static Transform Pajaro(bool delColor)
    {
        // Up to 40 tries, half a second apart, gives birds about 20 seconds of game time to come
        // into view before the test fails.
        for (int i = 0; i < 40; i++)
        {
            PajaroContar[] pajaros = GameObject.Find("PadrePajaros").GetComponentsInChildren<PajaroContar>();
            // The colour test is (bird index == nest index) == delColor, so false accepts any
            // other colour. The position window |x| < 6.5 and 1 < y < 4.6, plus no other bird
            // within 1.5 units, keeps a drag that starts on this bird from picking up a neighbour.
            Transform p = pajaros.Where(b => Estado(b) == "volando" && (int)b.GetComponent<Animator>().parameters["indiceColor"] == ColorNido() == delColor)
                .Select(b => b.transform).FirstOrDefault(t => Mathf.Abs(t.position.x) < 6.5f && t.position.y > 1f && t.position.y < 4.6f
                    && !pajaros.Any(o => o.transform != t && Vector3.Distance(o.transform.position, t.position) < 1.5f));
            if (p != null) return p;
            // Advancing the game clock lets new birds spawn and the existing ones move.
            Engine.Wait(0.5f);
        }
        throw new System.Exception("no bird came");
    }

    private static void LlevarAlNido(Transform pajaro)
    {
        // The drag runs for 0.5 s from the bird's current screen point to the screen point of
        // Nido1.
        Anfitrion.Arrastrar(Camera.main.WorldToScreenPoint(pajaro.position), Pantalla("Nido1"), 0.5f);
    }

    private void Saltar()
    {
        // The 2 s wait gives the skip button time to appear before the tap.
        Ordenes("esperar 2", "tocar BotonSaltarTutorial");
    }

    [Fact]
    public void Contar_DesdeElEscenarioTresEjerciciosDanLaVictoriaYVuelveAlEscenario()
    {
        // With the cinematic marked as seen, start-up goes straight to the menu; age 6 at level 1
        // yields sums of the form "a + b =".
        DatosJuego.Cinematica = true;
        DatosJuego.Edad = 6;
        DatosJuego.Nivel = 1;
        Arrancar();
        // Five seconds reach the main menu, and BotonPlay moves on to the stage view.
        Ordenes("esperar 5", "tocar BotonPlay", "esperar 2");
        Assert.Contains("[escena] Contar", Ordenes("tocar Minijuego2", "esperar 2"));   // the stage view's first game
        Saltar();
        Assert.Null(GameObject.Find("BotonSaltarTutorial"));
        Assert.Contains("[sonido] Silbato", Salida.ToString());

        // A bird of another colour is refused; checking a wrong count takes a life.
        Transform otro = Pajaro(false);
        LlevarAlNido(otro);
        // A refused bird switches to "escapando" and the count stays at 0.
        Assert.Equal("escapando", Estado(otro));
        Assert.Equal("0", Cantidad());
        Assert.Equal("Pop", GameObject.Find("FeedbackNegativo").GetComponent<Animator>().state);
        // Checking a count of 0 against a sum that is not zero costs one of the three lives.
        Ordenes("tocar BotonNido1");
        Assert.Equal(2, Vidas.Instance.VidasRestantes);

        // Pause freezes the birds and resume frees them; Escape does both too.
        Transform vuela = Pajaro(true);
        // The half-second wait lets the pause take hold before the position is sampled.
        Ordenes("tocar BotonPausa", "esperar 0.5");
        Vector3 quieto = vuela.position;
        Ordenes("esperar 1");
        // An unchanged position after one more second shows the bird is frozen.
        Assert.Equal(quieto, vuela.position);
        Ordenes("tocar BotonReanudar", "esperar 0.2");
        Assert.NotEqual(quieto, vuela.position);
        Ordenes("escape", "esperar 0.5");
        // Escape opens the pause with the time scale at 0, and a second Escape puts it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Ordenes("escape");
        Assert.Equal(1f, Time.timeScale);

        for (int ejercicio = 0; ejercicio < 3; ejercicio++)
        {
            string operacion = GameObject.Find("TextoOperacion").GetComponent<EasyFontTextMesh>().Text;
            // Only accepts the text "a + b =" with single spaces; for "4 + 3 =", resultado is 7.
            Match m = Regex.Match(operacion, @"^(\d+) \+ (\d+) =$");
            Assert.True(m.Success, operacion);
            int resultado = int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[2].Value);
            // The count on the nest keeps the last exercise's number until the first bird lands.
            int puestos = 0;
            if (ejercicio == 0)
            {
                // A quick downward flick sends the bird to the centre lane, into the nest.
                Transform p = Pajaro(true);
                Anfitrion.Arrastrar(Camera.main.WorldToScreenPoint(p.position), Camera.main.WorldToScreenPoint(p.position + Vector3.down), 0.1f);
                // Polls for up to 10 s until the count leaves "0", because the flicked bird takes
                // a while to land.
                for (int i = 0; i < 20 && Cantidad() == "0"; i++) Engine.Wait(0.5f);
                Assert.Equal((++puestos).ToString(), Cantidad());
            }
            // Each landing adds exactly one to the count, so the count is checked after every
            // bird.
            while (puestos < resultado)
            {
                LlevarAlNido(Pajaro(true));
                Assert.Equal((++puestos).ToString(), Cantidad());
            }
            // In the second exercise the count briefly reaches resultado + 1, and SoltarNido1
            // takes it back down to resultado.
            if (ejercicio == 1)
            {
                // One too many, and SoltarNido1 takes it out again.
                LlevarAlNido(Pajaro(true));
                Ordenes("tocar SoltarNido1");
                Assert.Equal(resultado.ToString(), Cantidad());
            }
            // Checking the exact count makes the mother animal celebrate.
            Ordenes("tocar BotonNido1");
            Assert.Equal("MamaCelebrar", GameObject.Find("MamaAnimales").GetComponent<Animator>().state);
            Ordenes("esperar 4.5");   // the nests hide and show again with the next exercise
        }

        // The victory screen sits at the origin once it is shown.
        Assert.Equal(Vector3.zero, GameObject.Find("PantallaVictoria").transform.position);
        Assert.Equal("0", GameObject.Find("Minutos").GetComponent<EasyFontTextMesh>().Text);
        Assert.Matches(@"^\d\d$", GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text);
        // Worked example: 2 lives × 2 = 4, plus level 1 × 2 = 2, gives 6.
        Assert.Equal("6", GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text);   // 2 lives x 2 + level 1 x 2
        Assert.Equal(6, GameManager.Instance.Estrellas);
        // GetJugado(0) records Contar as won, and that unlocks the next game.
        Assert.True(DatosJuego.GetJugado(0));
        Assert.Contains("Gana", Salida.ToString());

        // Back in the stage view, the stars count up and the next game opens.
        Assert.Contains("[escena] Menu", Ordenes("tocar BotonVictoria", "esperar 6"));
        // The camera returns to x 20, the first stage.
        Assert.Equal(20f, Camera.main.transform.position.x, 2);
        Assert.Equal("6", GameObject.Find("TextoEstrellas").GetComponent<EasyFontTextMesh>().Text);
        // With its lock hidden, Minijuego3 can now be played.
        Assert.False(GameObject.Find("Minijuego3").transform.Find("Candado").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Contar_TutorialEnteroYSinVidasLaPartidaSePierdeYVuelveAlMenu()
    {
        EntrarEnJuego("Contar", 2, 1, 0);
        // Part way through, the tutorial shows its sum of 2 + 1 as a count of 3.
        Ordenes("esperar 3.5");
        Assert.Equal("3", Cantidad());   // the tutorial counts 2 + 1 on the nest
        Assert.NotNull(GameObject.Find("BotonSaltarTutorial"));
        Ordenes("esperar 3.5");          // its end: the whistle and the first exercise
        Assert.Null(GameObject.Find("BotonSaltarTutorial"));
        Assert.Equal("0", Cantidad());
        Assert.NotNull(GameObject.Find("NidosTransportes"));
        Assert.Null(GameObject.Find("NidosAnimales"));
        // Three wrong checks with the count at 0 use up all three lives.
        Ordenes("tocar BotonNido1", "tocar BotonNido1", "tocar BotonNido1");
        Assert.Equal(0, Vidas.Instance.VidasRestantes);
        // The defeat screen comes in at the origin, and 5.5 s later the menu loads.
        Assert.Equal(Vector3.zero, GameObject.Find("PantallaDerrota").transform.position);
        Assert.Contains("Pierde", Salida.ToString());
        Assert.Contains("[escena] Menu", Ordenes("esperar 5.5"));
        // A lost game does not mark Contar as won.
        Assert.False(DatosJuego.GetJugado(0));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Abandonar_DesdeLaPausaVuelveAlMenu()
    {
        EntrarEnJuego("Contar", 1, 0, 0);
        Saltar();
        // Abandoning from the pause reports the result, loads the menu and restores the time scale
        // to 1.
        string salida = Ordenes("tocar BotonPausa", "esperar 1", "tocar BotonAbandonar", "esperar 1.5");
        Assert.Contains("resultado=Abandona", salida);
        Assert.Contains("[escena] Menu", salida);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(DatosJuego.GetJugado(0));
    }

    [Fact]
    public void Nivel0_CuentaSinVidasYLasEstrellasSonDeVidasYNivel()
    {
        EntrarEnJuego("Contar", 0, 0, 0);
        Saltar();
        // At level 0 the operation is a plain number followed by a space, with no sign.
        Assert.Matches(@"^\d+ $", GameObject.Find("TextoOperacion").GetComponent<EasyFontTextMesh>().Text);
        // All life icons are hidden at this level.
        Assert.All(Vidas.Instance._vidas, v => Assert.False(v.GetComponent<SpriteRenderer>().enabled));
        Ordenes("tocar BotonNido1");
        // A wrong check at level 0 takes no life.
        Assert.Equal(3, Vidas.Instance.VidasRestantes);

        // Calling PartidaTerminada directly ends the game without playing it.
        ContarManager.Instance.PartidaTerminada();
        Assert.Equal("6", GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text);   // 3 lives x 2 + level 0
        // The value 1 is Contar's order 0 plus one, the same way VolverDeJuego in MenuTests sets
        // it.
        Assert.Equal(1, DatosJuego.IndicarNuevoJuegoPendiente);
    }

    [Fact]
    public void LlegadaPajaro_ColorDelNidoOtroColorYTopeDe12()
    {
        EntrarEnJuego("Contar", 1, 0, 0);
        Saltar();
        ContarManager cm = ContarManager.Instance;
        PajaroContar pajaro = GameObject.Find("PadrePajaros").GetComponentInChildren<PajaroContar>();
        int color = ColorNido();

        // (color + 1) % 4 always names another colour, wrapping 3 round to 0; the call returns -1
        // and starts the negative feedback's Desaparecer.
        Assert.Equal(-1, cm.LlegadaPajaro((color + 1) % 4, pajaro));
        Assert.Equal(true, GameObject.Find("FeedbackNegativo").GetComponent<Animator>().parameters["Desaparecer"]);
        Assert.Equal("0", Cantidad());
        // Each matching arrival returns the new count, from 1 to 12.
        for (int i = 1; i <= 12; i++) Assert.Equal(i, cm.LlegadaPajaro(color, pajaro));
        Assert.Equal("12", Cantidad());
        // A thirteenth arrival returns 0 and leaves the count at 12.
        Assert.Equal(0, cm.LlegadaPajaro(color, pajaro));
        Assert.Equal("12", Cantidad());
    }

    private static AjusteParametrosSO Parametros(AjusteParametrosSO.TipoOperacion tipo, int min1, int max1, int min2 = 0, int max2 = 0, int min3 = 0, int max3 = 0)
    {
        // Only index 2 of each bound array is set, which is the index Resultados passes to
        // SortearOperacion; the other entries keep their defaults.
        AjusteParametrosSO p = new AjusteParametrosSO { tipoOperacion = tipo };
        p.operando1Min[2] = min1; p.operando1Max[2] = max1;
        p.operando2Min[2] = min2; p.operando2Max[2] = max2;
        p.operando3Min[2] = min3; p.operando3Max[2] = max3;
        return p;
    }

    // The results of 400 draws, each operation text matching the pattern.
    private static int[] Resultados(AjusteParametrosSO p, bool limitar, string patron)
    {
        // 400 draws make it very likely that both ends of each range show up.
        int[] r = new int[400];
        for (int i = 0; i < r.Length; i++)
        {
            string operacion;
            p.SortearOperacion(2, out r[i], out operacion, limitar);
            Assert.Matches(patron, operacion);
        }
        return r;
    }

    [Fact]
    public void SortearOperacion_LimitesDeCadaTipo()
    {
        AjusteParametrosSO conteo = Parametros(AjusteParametrosSO.TipoOperacion.conteo, 2, 5);
        // With bounds 2 and 5 the only counts asserted are 2, 3 and 4, so 5 is never drawn here.
        Assert.Equal(new[] { 2, 3, 4 }, Resultados(conteo, true, @"^\d+ $").Distinct().OrderBy(x => x));

        AjusteParametrosSO suma = Parametros(AjusteParametrosSO.TipoOperacion.suma, 3, 9, 2, 9);
        // With the limit on, sums of 3..9 and 2..9 never go past 12; without it, some do.
        Assert.InRange(Resultados(suma, true, @"^\d \+ \d =$").Max(), 5, 12);
        Assert.True(Resultados(suma, false, @"^\d \+ \d =$").Max() > 12);

        AjusteParametrosSO resta = Parametros(AjusteParametrosSO.TipoOperacion.resta, 1, 20, 1, 5);
        // Subtraction never drops below 1, with or without the limit.
        Assert.InRange(Resultados(resta, true, @"^\d+ - [1-5] =$").Min(), 1, 19);
        Assert.InRange(Resultados(resta, false, @"^\d+ - [1-5] =$").Min(), 1, 19);

        AjusteParametrosSO producto = Parametros(AjusteParametrosSO.TipoOperacion.multiplicacion, 2, 6, 1, 10);
        Assert.InRange(Resultados(producto, true, @"^\d x \d+ =$").Max(), 2, 12);
        Assert.True(Resultados(producto, false, @"^\d x \d+ =$").Max() > 12);

        AjusteParametrosSO division = Parametros(AjusteParametrosSO.TipoOperacion.division, 1, 4, 1, 15);
        // With the limit on, the largest dividend drawn is exactly 12.
        Assert.Equal(12, Resultados(division, true, @"^\d+ : \d =$").Max());
        Assert.True(Resultados(division, false, @"^\d+ : \d =$").Max() > 12);
        string texto;
        int cociente;
        // With the two extra flags false, the text is the bare "a:b", and a equals b × cociente.
        division.SortearOperacion(2, out cociente, out texto, true, false, false);
        string[] partes = texto.Split(':');
        Assert.Equal(int.Parse(partes[0]), int.Parse(partes[1]) * cociente);   // exact, and no spaces nor " ="

        AjusteParametrosSO combinadas = Parametros(AjusteParametrosSO.TipoOperacion.combinadas, 3, 9, 3, 9, 0, 10);
        // Combined operations are written without spaces around + and -, and with the limit on
        // they stay between 0 and 12.
        int[] limitadas = Resultados(combinadas, true, @"^\d\+\d-\d+ =$");
        Assert.Equal(12, limitadas.Max());
        Assert.True(limitadas.Min() >= 0);
        Assert.True(Resultados(combinadas, false, @"^\d\+\d-\d+ =$").Max() > 12);

        // Colour exercises always give 0, with a text of two spaces and "=".
        Assert.Equal(new[] { 0 }, Resultados(Parametros(AjusteParametrosSO.TipoOperacion.colores, 1, 5), true, @"^  =$").Distinct());
    }

    [Fact]
    public void SorteoPosiciones_CadaValorRepeticionesMasUnaVeces()
    {
        // Zero and two repetitions give lengths of 5 and 15, and each value from 0 to 4 appears
        // repeticiones + 1 times.
        foreach (int repeticiones in new[] { 0, 2 })
        {
            int[] sorteo = Sorteos.SorteoPosiciones(5, repeticiones);
            Assert.Equal(5 * (repeticiones + 1), sorteo.Length);
            Assert.All(Enumerable.Range(0, 5), v => Assert.Equal(repeticiones + 1, sorteo.Count(x => x == v)));
        }
        // With no values to draw, the result is empty.
        Assert.Empty(Sorteos.SorteoPosiciones(0, 1));
    }
}
