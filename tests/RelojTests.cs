/*
 * Plays the "reloj" scene in its clock variant (stage 0) and its metronome variant (stage 1),
 * working out the right answer by reading the scene itself. Respuesta computes the answer from the
 * operation text, or by counting the enabled sprites under MuestraContar. Ofrecidas lists the
 * options whose sprite is enabled, and Globo picks a right or wrong one among them. The tests
 * cover a win, a wrong tap, timeouts leading to defeat, and whether each new exercise offers the
 * answer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The "reloj" game: answer before the clock (stage 0) or the metronome runs out.</summary>
public class RelojTests : Prueba
{
    // The right answer as the scene shows it: the operation's result, or the count inside the clock.
    static string Respuesta()
    {
        string op = GameObject.Find("OperacionText").GetComponent<EasyFontTextMesh>().Text;
        // An empty operation text means the exercise is a count rather than a sum.
        if (op == "")
            return GameObject.Find("MuestraContar").GetComponentsInChildren<SpriteRenderer>().Count(s => s.enabled).ToString();
        // Expects "a op b" separated by single spaces. Any operator other than +, - and x is taken
        // as integer division, so "7 / 2" gives 3, while "3 x 4" gives 12.
        string[] p = op.Split(' ');
        int a = int.Parse(p[0]), b = int.Parse(p[2]);
        return (p[1] == "+" ? a + b : p[1] == "-" ? a - b : p[1] == "x" ? a * b : a / b).ToString();
    }

    static ResultadoReloj[] Ofrecidas()
    {
        // A disabled sprite marks an option that is not on offer.
        return RelojManager.Instance._opciones.Where(o => o.GetComponent<SpriteRenderer>().enabled).ToArray();
    }

    static ResultadoReloj Globo(bool correcto)
    {
        string r = Respuesta();
        // First throws if no option matches, for example when no wrong answer is on offer.
        return Ofrecidas().First(o => (o._texto == r) == correcto);
    }

    static Animator Reloj(string nombre) { return GameObject.Find(nombre).GetComponent<Animator>(); }

    static void MuestraLaRespuesta(string respuesta, bool tick)
    {
        GameObject muestra = GameObject.Find("MuestraResultado");
        Assert.Equal(respuesta, muestra.GetComponent<EasyFontTextMesh>().Text);
        // The tick sprite on the first child is expected only after a right answer.
        Assert.Equal(tick, muestra.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void Reloj_CuatroAciertosGananEstrellasYVuelvenAlMenu()
    {
        EntrarEnJuego("reloj", 1, 0, 2);
        // The first exercise is in place after 2.5 s.
        Ordenes("esperar 2.5");
        Assert.Null(GameObject.Find("Metronomo"));
        Assert.NotNull(GameObject.Find("FondoReloj"));

        for (int i = 0; i < 4; i++)
        {
            string respuesta = Respuesta();
            Assert.NotEqual("", GameObject.Find("OperacionText").GetComponent<EasyFontTextMesh>().Text);
            Assert.Equal(4, Ofrecidas().Length);
            // Options are tapped by object name.
            string salida = Ordenes("tocar " + Globo(true).name, "esperar 1");
            Assert.Contains("[sonido] Acierto", salida);
            Assert.Equal("RelojJuegoParado", Reloj("Reloj").state);
            MuestraLaRespuesta(respuesta, true);
            // Waits out the pause before the next exercise.
            Ordenes("esperar 4.5");
        }

        // The stopped clock does not time out after the win.
        Ordenes("esperar " + (global::Reloj.DuracionReloj + 1));
        // Even after waiting the clock's full duration plus one second, no life is lost.
        Assert.Equal(3, Vidas.Instance.VidasRestantes);
        // Four hits give 8 stars, shown on screen and saved.
        Assert.Equal("8", GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text);
        Assert.Equal(8, DatosJuego.Estrellas);
        Assert.True(DatosJuego.GetJugado(2));
        // The saved difficulty for stage 0 rises from level 1 to 2 after the win.
        Assert.Equal(2, DatosJuego.GetDificultad("reloj", 0, 1));
        Assert.Contains("[escena] Menu", Ordenes("tocar 0 -1.5", "esperar 3.5"));     // BotonVictoria; after the ad
        Ordenes("esperar 3");
        Assert.Equal("8", Anfitrion.Buscar("TextoEstrellas").GetComponent<EasyFontTextMesh>().Text);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(1, 2)]
    public void Seleccionado_FalloParaElRelojQuitaVidaDesdeNivel1YMuestraLaRespuesta(int nivel, int vidas)
    {
        EntrarEnJuego("reloj", nivel, 0, 2);
        Ordenes("esperar 2.5");
        string respuesta = Respuesta();
        // The right option is captured before the tap so it can be compared with what stays on
        // offer.
        ResultadoReloj correcto = Globo(true);

        string salida = Ordenes("tocar " + Globo(false).name, "esperar 1");

        Assert.Contains("[sonido] Error", salida);
        Assert.Equal("RelojJuegoParado", Reloj("Reloj").state);
        // Level 0 keeps all three lives after a wrong answer; level 1 drops to two.
        Assert.Equal(vidas, Vidas.Instance.VidasRestantes);
        MuestraLaRespuesta(respuesta, false);
        Assert.Equal(new[] { correcto }, Ofrecidas());          // the right one stays, frozen
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TimeoutReloj_ElMetronomoSinRespuestaCuestaVidasHastaPerder()
    {
        EntrarEnJuego("reloj", 1, 1, 2);
        Ordenes("esperar 2.5");
        Assert.Null(GameObject.Find("Reloj"));
        Assert.NotNull(GameObject.Find("FondoMetronomo"));
        string respuesta = Respuesta();

        // The game starts the clip part of the way through, by the difficulty's speed.
        float velocidad = (float)typeof(RelojManager).GetField("_velocidadReloj", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(RelojManager.Instance);
        // The global:: prefix is needed because the helper method Reloj hides the type name. The
        // wait ends one second before the clip runs out: with a duration of 10 and a speed of 0.2,
        // for example, it would be 10 × 0.8 - 1 = 7 s.
        string salida = Ordenes("esperar " + (global::Reloj.DuracionReloj * (1 - velocidad) - 1));
        // The scare and laughter sounds play in the last second, before any life is taken.
        Assert.Contains("[sonido] Susto", salida);
        Assert.Contains("[sonido] RisaBuddy", salida);
        Assert.Equal(3, Vidas.Instance.VidasRestantes);
        // 1.6 s more passes the timeout, and one life is lost.
        salida = Ordenes("esperar 1.6");
        Assert.Equal(2, Vidas.Instance.VidasRestantes);
        MuestraLaRespuesta(respuesta, false);

        // Two more rounds of the duration plus 5 s, with 2 s to spare, take the remaining two
        // lives.
        salida = Ordenes("esperar " + (2 * (global::Reloj.DuracionReloj + 5) + 2));
        Assert.Equal(0, Vidas.Instance.VidasRestantes);
        Assert.Contains("[musica] Derrota", salida);
        // After the loss, the difficulty for stage 1 drops from level 1 to 0.
        Assert.Equal(0, DatosJuego.GetDificultad("reloj", 1, 1));
        Assert.Contains("[escena] Menu", salida.Substring(salida.IndexOf("[musica] Derrota")));     // Final
        // A lost game is not marked as played.
        Assert.False(DatosJuego.GetJugado(2));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(0, 0)]      // a count inside the clock
    [InlineData(2, 1)]      // an operation on the metronome
    public void NuevoEjercicio_LasRespuestasOfrecidasTraenSiempreLaCorrecta(int nivel, int escenario)
    {
        EntrarEnJuego("reloj", nivel, escenario, 2);
        Ordenes("esperar 2.5");
        // Sixty exercises are checked in turn, each made by calling NuevoEjercicio directly.
        for (int i = 0; i < 60; i++)
        {
            string[] textos = Ofrecidas().Select(o => o._texto).ToArray();
            Assert.Equal(4, textos.Length);
            Assert.Contains(Respuesta(), textos);
            // The four offered texts must all differ.
            Assert.Equal(4, textos.Distinct().Count());
            RelojManager.Instance.NuevoEjercicio();
        }
        Assert.Empty(Engine.Errors);
    }
}
