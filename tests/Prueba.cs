using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: an empty world on the engine stand-in, a data file of its own and the printed
/// lines caught. The engine is one static world, so tests run one at a time.
/// </summary>
public abstract class Prueba : IDisposable
{
    protected readonly string Archivo = Path.Combine(Path.GetTempPath(), "juego-prueba-" + Guid.NewGuid().ToString("N") + ".json");
    protected readonly StringWriter Salida = new StringWriter();

    protected Prueba()
    {
        Engine.Output = Salida;
        Engine.Reset();
        PlayerPrefs.FilePath = Archivo;
        UnityEngine.Random.InitState(1234);
    }

    /// <summary>Starts the host from the loading screen with this test's data file.</summary>
    protected void Arrancar() { Anfitrion.Iniciar(Archivo); }

    /// <summary>
    /// Starts the host with an age and level saved and the cinematic seen, lets company load, sets
    /// what a game button sets (stage, theme, order) and loads the game scene.
    /// </summary>
    protected void EntrarEnJuego(string escena, int nivel, int escenario, int orden, int tematica = 0, int edad = 6)
    {
        DatosJuego.Cinematica = true;
        DatosJuego.Edad = edad;
        DatosJuego.Nivel = nivel;
        Arrancar();
        Engine.Wait(4.5f);
        GameManager.Instance.Escenario = escenario;
        GameManager.Instance.Tematica = tematica;
        GameManager.Instance.OrdenJuego = orden;
        UnityEngine.SceneManagement.SceneManager.LoadScene(escena);
        Engine.Frame();
    }

    /// <summary>Runs host commands, one a line, and returns what they printed.</summary>
    protected string Ordenes(params string[] lineas)
    {
        int desde = Salida.GetStringBuilder().Length;
        foreach (string l in lineas) Anfitrion.Ejecutar(l);
        return Salida.ToString().Substring(desde);
    }

    public void Dispose()
    {
        Engine.Reset();
        Engine.Output = Console.Out;
        if (File.Exists(Archivo)) File.Delete(Archivo);
    }
}
