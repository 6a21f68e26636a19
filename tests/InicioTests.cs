/*
 * Starts the host twice and reads the order of scene loads from the output. The first run goes
 * through the cinematic and records it as seen, so the second run goes straight from the company
 * scene to the menu. Escenas collects each name that follows "[escena] ", in order.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The start-up through the host's own scenes: loading screen, company, cinematic, menu.</summary>
public class InicioTests : Prueba
{
    [Fact]
    public void PrimeraVezPasaPorLaCinematicaYLaSegundaVaAlMenu()
    {
        Arrancar();
        string salida = Ordenes("esperar 15");
        Assert.Equal(new[] { "company", "Cinematica", "Menu" }, Escenas(salida));
        // (?s) lets .* cross newlines, so these four markers only have to appear in this order
        // somewhere in the output.
        Assert.Matches("(?s)MusicaLogo.*CompanyCargado.*VozLogo.*MenuCargado", salida);
        Assert.True(DatosJuego.Cinematica);
        Assert.Empty(Engine.Errors);

        Arrancar();
        Assert.Equal(new[] { "company", "Menu" }, Escenas(Ordenes("esperar 6")));
    }

    private static string[] Escenas(string salida)
    {
        MatchCollection m = Regex.Matches(salida, @"\[escena\] (\S+)");
        string[] r = new string[m.Count];
        for (int i = 0; i < r.Length; i++) r[i] = m[i].Groups[1].Value;
        return r;
    }
}
