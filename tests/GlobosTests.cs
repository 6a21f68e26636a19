/*
 * Plays the balloon game through the host and judges each outcome against what the screen asks
 * for. Bueno picks the right balloon from the on-screen request alone: a colour name when the
 * colour indicator is showing, the number of visible counting pictures when the request text is
 * empty, and otherwise the arithmetic result worked out by DataTable.Compute. Globos lists only
 * balloons whose collider is enabled, so popped or escaped balloons drop out, and Tocar taps a
 * balloon's world position. The tests cover a full win from the menu, lives lost to a wrong pop or
 * an escaped right balloon, the difficulty streak, and the colour of the right balloon.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Globos: pop the balloon with the right answer (colour, count or operation).</summary>
public class GlobosTests : Prueba
{
    /// <summary>
    /// The columns are level, age and the stars expected after four right answers.
    /// </summary>
    [Theory]
    [InlineData(0, 6, 6)]       // colours: 3 lives hidden x 2
    [InlineData(1, 6, 8)]       // counting
    [InlineData(2, 6, 10)]      // addition
    [InlineData(2, 7, 10)]      // age 7: subtraction
    public void Globos_DesdeElMenuCuatroAciertosGananEstrellasYVuelven(int nivel, int edad, int estrellas)
    {
        DatosJuego.Cinematica = true;
        DatosJuego.Edad = edad;
        DatosJuego.Nivel = nivel;
        // Winning order 0 unlocks Minijuego3, which is this game.
        DatosJuego.SetJugado(0);                               // Contar won: Globos is open
        Arrancar();
        Ordenes("esperar 5", "tocar BotonPlay", "esperar 2", "tocar Minijuego3", "esperar 3");
        Assert.Equal("Globos", Engine.ActiveSceneName);
        Ordenes("esperar 2", "tocar BotonSaltarTutorial", "esperar 1.5");

        for (int ejercicio = 0; ejercicio < 4; ejercicio++)
        {
            string pedido = Texto("OperacionTexto");
            // Level 0 asks for colour names in the default language; level 1 shows no text, only
            // pictures to count.
            if (nivel == 0) Assert.Contains(pedido, new[] { "Red", "Blue", "Green", "Yellow", "Orange", "Purple" });
            else if (nivel == 1) Assert.Equal("", pedido);
            else Assert.Contains(edad == 7 ? " - " : " + ", pedido);
            // The centre sprite is shown at every level except the colours level.
            Assert.Equal(nivel != 0, Objeto("centro").GetComponent<SpriteRenderer>().enabled);

            GloboDidactico[] globos = Globos();
            Assert.Equal(4, globos.Length);                    // difficulty 1
            // Exactly one balloon must match the request.
            GloboDidactico bueno = Assert.Single(globos, Bueno);
            Tocar(bueno);
            Assert.True((bool)bueno.feedbackPositivo.parameters["Pop"]);
            // After the right pop, no tappable balloons remain.
            Assert.Empty(Globos());                            // the rest pop with it
            Ordenes("esperar 1");
            // The result display repeats the right balloon's text, except at the colours level.
            if (nivel != 0) Assert.Equal(bueno._texto, Texto("MuestraResultado"));
            Ordenes("esperar 5");
        }

        Assert.Equal(estrellas.ToString(), Texto("NumeroEstrellas"));
        Assert.Equal(estrellas, DatosJuego.Estrellas);
        Assert.True(DatosJuego.GetJugado(1));
        // Four right answers in a row raise this game's difficulty at this level to 2.
        Assert.Equal(2, DatosJuego.GetDificultad("globos", 0, nivel));     // four right in a row
        string salida = Ordenes("tocar BotonVictoria", "esperar 4");
        Assert.Contains("[escena] Menu", salida);
        Ordenes("esperar 3");                                  // the stars fly to the counter
        Assert.Equal(estrellas.ToString(), Texto("TextoEstrellas"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Pinchado_FalloYGloboBuenoEscapadoQuitanVidaYMuestranLaRespuesta()
    {
        EntrarEnJuego("Globos", 1, 0, 1);
        Ordenes("esperar 2", "tocar BotonSaltarTutorial", "esperar 1.5");

        GloboDidactico malo = Globos().First(g => !Bueno(g));
        string respuesta = Globos().Single(Bueno)._texto;
        Tocar(malo);
        Assert.True((bool)malo.feedbackNegativo.parameters["Pop"]);
        // A wrong pop costs a life, and after a second the right answer is shown with no tick.
        Assert.Equal(2, Vidas.Instance.VidasRestantes);
        Ordenes("esperar 1");
        Assert.Equal(respuesta, Texto("MuestraResultado"));
        Assert.False(Objeto("Tick").GetComponent<SpriteRenderer>().enabled);
        Ordenes("esperar 5");

        // Not tapped: the right balloon rises into the wall above the screen.
        GloboDidactico bueno = Globos().Single(Bueno);
        respuesta = bueno._texto;
        // Polls for up to 20 s while the right balloon's collider stays on; it goes off once the
        // balloon escapes above the screen.
        for (int i = 0; i < 40 && bueno.GetComponent<Collider2D>().enabled; i++) Ordenes("esperar 0.5");
        Assert.True(bueno.transform.position.y > 5);
        // The escaped right balloon costs the second life.
        Assert.Equal(1, Vidas.Instance.VidasRestantes);
        Ordenes("esperar 1");
        Assert.Equal(respuesta, Texto("MuestraResultado"));
        Ordenes("esperar 5");

        // The third life goes on the next wrong pop, and 2.5 s later the manager's animator flags
        // the lost game.
        Tocar(Globos().First(g => !Bueno(g)));
        Ordenes("esperar 2.5");
        Assert.Equal(true, GlobosManager.Instance.GetComponent<Animator>().parameters["PartidaPerdida"]);
        string salida = Ordenes("esperar 5");                             // Final after the defeat
        Assert.Contains("[escena] Menu", salida);
        Assert.False(DatosJuego.GetJugado(1));
        // A lost game earns no stars and does not mark the game as won.
        Assert.Equal(0, DatosJuego.Estrellas);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AjusteNivel_DosFallosSeguidosBajanLaDificultadYUnAciertoRompeLaRacha()
    {
        EntrarEnJuego("Globos", 0, 0, 1);
        // Eleven seconds let the whole tutorial play out.
        Ordenes("esperar 11");                                 // the whole tutorial

        // At the colours level a wrong pop removes only that balloon, leaving 3 of the 4, and the
        // exercise goes on.
        Tocar(Globos().First(g => !Bueno(g)));                  // colours: the exercise goes on
        Assert.Equal(3, Globos().Length);
        Tocar(Globos().Single(Bueno));
        Ordenes("esperar 6");
        Tocar(Globos().First(g => !Bueno(g)));                  // a right one came between: no change
        // The wrong pop just before this one was followed by a right answer, so this single miss
        // leaves the difficulty at 1.
        Assert.Equal(1, DatosJuego.GetDificultad("globos", 0, 0));
        Tocar(Globos().First(g => !Bueno(g)));
        // Two misses in a row drop the difficulty from 1 to 0.
        Assert.Equal(0, DatosJuego.GetDificultad("globos", 0, 0));
        Assert.Equal(3, Vidas.Instance.VidasRestantes);         // practice level: no lives lost

        Tocar(Globos().Single(Bueno));
        Ordenes("esperar 6");
        // At difficulty 0 the next exercise has three balloons.
        Assert.Equal(3, Globos().Length);                       // difficulty 0: three balloons
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NuevoEjercicio_LosGlobosLlevanSiempreElColorPedido()
    {
        // Set before the game starts, so the very first exercise already uses difficulty 0.
        DatosJuego.SetDificultad("globos", 0, 0, 0);           // three balloons of six colours
        EntrarEnJuego("Globos", 0, 0, 1);
        Ordenes("esperar 2", "tocar BotonSaltarTutorial", "esperar 1.5");

        for (int i = 0; i < 40; i++)
        {
            // Calling NuevoEjercicio directly deals 39 more boards without waiting for animations.
            if (i > 0) GlobosManager.Instance.NuevoEjercicio();
            GloboDidactico[] globos = Globos();
            Assert.Equal(3, globos.Length);
            Assert.Equal(3, globos.Select(g => g._color).Distinct().Count());
            GloboDidactico bueno = Assert.Single(globos, Bueno);
            Color pedido = Objeto("IndicadorColor").GetComponent<SpriteRenderer>().color;
            Color globo = bueno.GetComponent<SpriteRenderer>().color;
            // Only the RGB channels are compared, so a difference in alpha does not matter.
            Assert.Equal((pedido.r, pedido.g, pedido.b), (globo.r, globo.g, globo.b));
        }
        Assert.Empty(Engine.Errors);
    }

    static GameObject Objeto(string nombre) { return Anfitrion.Buscar(nombre); }

    static string Texto(string nombre) { return Objeto(nombre).GetComponent<EasyFontTextMesh>().Text; }

    // The balloons that can be tapped.
    static GloboDidactico[] Globos()
    {
        return Engine.Objects.Select(o => o.GetComponent<GloboDidactico>()).Where(g => g != null && g.GetComponent<Collider2D>().enabled).ToArray();
    }

    // Right by what the screen asks: the colour named, the pictures shown or the operation's result.
    static bool Bueno(GloboDidactico g)
    {
        string pedido = Texto("OperacionTexto");
        // A balloon is right when the localized name of its colour equals the request text.
        if (Objeto("IndicadorColor").GetComponent<SpriteRenderer>().enabled) return GameManager.Instance.Localizar(g._color) == pedido;
        // Counts the enabled ElementoContar clones; for example, three visible pictures make "3"
        // the right text.
        if (pedido == "") return g._texto == Engine.Objects.Count(o => o.name == "ElementoContar(Clone)" && o.GetComponent<SpriteRenderer>().enabled).ToString();
        // Swaps the x sign for * so DataTable.Compute can evaluate it, so 3 x 4 is evaluated as 3
        // * 4 and gives 12.
        return g._texto == new System.Data.DataTable().Compute(pedido.Replace("x", "*"), "").ToString();
    }

    void Tocar(GloboDidactico g)
    {
        Vector3 p = g.transform.position;
        // InvariantCulture keeps the decimal point in the coordinates whatever the current culture
        // is.
        Ordenes(string.Format(CultureInfo.InvariantCulture, "tocar {0} {1}", p.x, p.y));
    }
}
