using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The game's own code on the engine stand-in: saved data and the order of the messages.</summary>
public class MotorTests : Prueba
{
    [Fact]
    public void DatosJuego_GuardaEntreCargasYRechazaUnValorAlterado()
    {
        // The values are written before the reload below, so that reload has something in the file
        // to read back.
        DatosJuego.Estrellas = 7;
        DatosJuego.Edad = 6;
        // Assigning the path again makes PlayerPrefs read the file anew, so the asserts see what
        // was stored rather than values held in memory.
        PlayerPrefs.FilePath = Archivo;
        Assert.Equal(7, DatosJuego.Estrellas);
        Assert.Equal(6, DatosJuego.Edad);

        // Changes the stored star count in the JSON text without going through DatosJuego. The
        // tampered key is expected to load as 0 while the untouched age still loads as 6, so the
        // check applies to each key on its own.
        File.WriteAllText(Archivo, File.ReadAllText(Archivo).Replace("\"Estrellas\": 7", "\"Estrellas\": 99"));
        PlayerPrefs.FilePath = Archivo;
        Assert.Equal(0, DatosJuego.Estrellas);
        Assert.Equal(6, DatosJuego.Edad);
    }

    [Fact]
    public void ContadorEstrellas_AwakeStartUpdateEInvokeEnSuOrden()
    {
        DatosJuego.Estrellas = 3;
        // The manager exists before the counter because, after Entregar, the counter is expected
        // to count up to the manager's Estrellas value.
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        GameObject marco = new GameObject("MarcoEstrellas");
        new GameObject("Texto").transform.SetParent(marco.transform);
        // The text mesh sits on a child and is found later through GetComponentInChildren.
        marco.transform.GetChild(0).gameObject.AddComponent<EasyFontTextMesh>();
        GameObject fx = new GameObject("Celebracion");
        fx.transform.SetParent(marco.transform);
        fx.AddComponent<MeshRenderer>();
        ContadorEstrellas contador = marco.AddComponent<ContadorEstrellas>();
        contador.Celebracion = fx.AddComponent<ParticleSystem>();
        EasyFontTextMesh texto = marco.GetComponentInChildren<EasyFontTextMesh>();

        Assert.Same(contador, ContadorEstrellas.Instance);     // Awake, at once
        Assert.Equal("", texto.Text);                          // Start waits for the first frame
        Engine.Frame();
        Assert.Equal("3", texto.Text);

        // Counting from 3 to 6 takes three steps at one a tenth of a second. Starting at 0.5 s,
        // the last step lands near 0.8 s, before the check at 1.0 s (0.4 + 0.2 + 0.4).
        gm.Estrellas = 6;
        contador.Entregar(Vector3.zero);
        // At 0.4 s the count has not started yet; the next wait brings the total to 0.6 s, past
        // the 0.5 s start.
        Engine.Wait(0.4f);
        Assert.False(contador.Celebracion.isPlaying);
        Engine.Wait(0.2f);                                     // IniciarCuenta at 0.5 s
        Assert.True(contador.Celebracion.isPlaying);
        Assert.Equal(Color.green, texto.FontColorTop);
        Assert.True(marco.transform.localScale.x > 1f);        // Update pulses the frame
        Engine.Wait(0.4f);
        Assert.Equal("6", texto.Text);                         // one a tenth of a second
        // At 3.0 s in total the celebration is over: the colour is back to white and the scale is
        // back to 1.
        Engine.Wait(2f);
        Assert.Equal(Color.white, texto.FontColorTop);
        Assert.Equal(1f, marco.transform.localScale.x);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LogoScript_LaCorrutinaEsperaTiempoEscalado()
    {
        GameObject logo = new GameObject("Logo");
        AudioSource musica = logo.AddComponent<AudioSource>();
        LogoScript script = logo.AddComponent<LogoScript>();
        script._vozEntrada = new GameObject("Voz").AddComponent<AudioSource>();
        // The first frame runs Start, which is expected to start the music at once.
        Engine.Frame();
        Assert.True(musica.isPlaying);
        Engine.Wait(2f);
        // With timeScale at 0, the next 2 s of waiting do not advance the coroutine's scaled wait,
        // so the voice is still silent at 2 scaled seconds.
        Time.timeScale = 0;
        Engine.Wait(2f);
        Assert.False(script._vozEntrada.isPlaying);
        Time.timeScale = 1;
        // At 2.6 scaled seconds the voice plays, so its delay lies above 2 s and at most 2.6 s.
        Engine.Wait(0.6f);
        Assert.True(script._vozEntrada.isPlaying);
        Engine.Wait(5f);
        // UnityEngine.Object converts to false once the object is destroyed; 7.6 scaled seconds
        // have passed by now.
        Assert.False(logo);                                    // DestruirLogo after 7 s
    }

    [Fact]
    public void GameManager_AjusteNivelPorRachas()
    {
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        // The first three hits return 0 and the fourth returns 1 to raise the level. The fifth
        // returns 0 again, so the streak restarts after each adjustment.
        Assert.Equal(new[] { 0, 0, 0, 1, 0 }, new[] { gm.AjusteNivel(true), gm.AjusteNivel(true), gm.AjusteNivel(true), gm.AjusteNivel(true), gm.AjusteNivel(true) });
        Assert.Equal(0, gm.AjusteNivel(false));               // a miss breaks the streak of hits
        // The second miss in a row returns -1 to lower the level, and the third returns 0 because
        // the count starts over.
        Assert.Equal(-1, gm.AjusteNivel(false));
        Assert.Equal(0, gm.AjusteNivel(false));
        Assert.Equal(0, gm.AjusteNivel(true));                // a hit breaks the streak of misses
        // A miss right after a hit returns 0: the earlier misses were cleared by the hit.
        Assert.Equal(0, gm.AjusteNivel(false));
    }
}
