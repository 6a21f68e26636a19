/*
 * Plays the Puzzle scene through host commands: arrastrar drags a piece to a point or onto a named
 * object, esperar advances time, ver prints a manager's fields, and tocar taps a point. Helpers
 * read positions by object name and treat a piece as placed once its Collider2D is off. The tests
 * cover a full game back to the menu, the snap distance for each level, and the stars earned for
 * the finishing time.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>The Puzzle game (first game of stage 1): pieces dragged onto their silhouettes.</summary>
public class PuzzleTests : Prueba
{
    /// <summary>
    /// GameObject.Find returns null for a name the scene lacks, so this helper throws instead of
    /// failing an assert.
    /// </summary>
    private static Vector3 Posicion(string nombre) { return GameObject.Find(nombre).transform.position; }

    private static string Punto(Vector3 p)
    {
        // The invariant culture keeps a dot as the decimal separator, so the command text does not
        // depend on the machine's locale.
        return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Uses a tolerance of 0.001 instead of exact equality, since positions come out of float
    /// arithmetic.
    /// </summary>
    private static void Cerca(Vector3 esperada, Vector3 real) { Assert.True((esperada - real).magnitude < 0.001f, esperada + " != " + real); }

    private static bool Colocada(int n) { return !GameObject.Find("Pieza" + n).GetComponent<Collider2D>().enabled; }

    [Fact]
    public void Juego_CincoPiezasSobreSusSiluetasGananYVuelvenAlMenu()
    {
        // Level 0, stage 1 and order 3 are what a game button would set before the scene loads.
        EntrarEnJuego("Puzzle", 0, 1, 3);
        string[] transporte = { "Plane", "Car", "Boat", "Train", "Bus", "Bicycle", "Helicopter" };
        for (int i = 1; i <= 5; i++)
            Assert.Contains(GameObject.Find("Nombre" + i).GetComponent<EasyFontTextMesh>().Text, transporte);

        // The home position is recorded before any drag so the return can be checked.
        Vector3 casa = Posicion("Pieza2");
        Ordenes("arrastrar Pieza2 0 -0.5", "esperar 1");
        Cerca(new Vector3(0, -0.5f, 0), Posicion("Pieza2"));            // dropped far: it stays
        // This brings the time to 2.5 s after the drop, past the 2 s after which a piece left
        // alone goes back.
        Ordenes("esperar 1.5");
        Cerca(casa, Posicion("Pieza2"));                                 // 2 s alone: back home

        for (int i = 1; i <= 5; i++)
        {
            string salida = Ordenes("arrastrar Pieza" + i + " Silueta" + i, "ver PuzzleManager");
            Assert.Contains("[sonido] Acierto", salida);
            Assert.Contains("PiezaResuelta" + i + "=True", salida);
            Cerca(Posicion("Silueta" + i), Posicion("Pieza" + i));
            // Only the fifth placed piece completes the puzzle.
            Assert.Equal(i == 5, salida.Contains("PuzzleConseguido=True"));
        }
        Assert.Equal("0", GameObject.Find("Minutos").GetComponent<EasyFontTextMesh>().Text);
        Assert.Matches("^0[0-9]$", GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text);
        // A quick finish gives the full 10 stars, which are also added to the saved total.
        Assert.Equal("10", GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text);
        Assert.True(DatosJuego.GetJugado(3));
        Assert.Equal(10, DatosJuego.Estrellas);

        // Tapping (0, -1.5) is expected to load the Menu scene within 4 s.
        Assert.Contains("[escena] Menu", Ordenes("tocar 0 -1.5", "esperar 4"));
        Ordenes("esperar 3");                                            // VolverDePuzzle hands the stars over
        Assert.Equal(1, GameManager.Instance.Escenario);
        // The menu's label shows the 10 stars that were handed over.
        Assert.Equal("10", GameObject.Find("TextoEstrellas").GetComponent<EasyFontTextMesh>().Text);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(0, 1.0f)]
    [InlineData(1, 0.6f)]
    [InlineData(2, 0.3f)]
    public void Encaje_SoloDentroDeLaDistanciaDelNivel(int nivel, float distancia)
    {
        EntrarEnJuego("Puzzle", nivel, 1, 3);
        Vector3 silueta = Posicion("Silueta1");
        // The unit vector points from the silhouette toward the piece's starting spot, so both
        // drop points lie on that line.
        Vector3 lado = (Posicion("Pieza1") - silueta).normalized;

        // Drops the piece 0.05 beyond the radius. At level 1, for example, it lands 0.65 from the
        // silhouette and must not snap, while 0.55 on the next drag does.
        string fuera = Ordenes("arrastrar Pieza1 " + Punto(silueta + lado * (distancia + 0.05f)));
        Assert.DoesNotContain("Acierto", fuera);
        Assert.False(Colocada(1));

        string dentro = Ordenes("arrastrar Pieza1 " + Punto(silueta + lado * (distancia - 0.05f)));
        Assert.Contains("[sonido] Acierto", dentro);
        Assert.True(Colocada(1));
        Cerca(silueta, Posicion("Pieza1"));
    }

    [Theory]
    [InlineData(72.7f, "1", "15", "3")]
    [InlineData(122.7f, "2", "05", "1")]
    public void Estrellas_UnaMenosCadaDiezSegundosYNuncaMenosDeUna(float espera, string minutos, string segundos, string estrellas)
    {
        EntrarEnJuego("Puzzle", 2, 1, 3);
        // Four pieces are placed at once and the fifth only after the wait, so the wait sets the
        // finishing time.
        for (int i = 1; i <= 4; i++) Ordenes("arrastrar Pieza" + i + " Silueta" + i);
        Ordenes("esperar " + espera.ToString(CultureInfo.InvariantCulture), "arrastrar Pieza5 Silueta5");

        Assert.Equal(minutos, GameObject.Find("Minutos").GetComponent<EasyFontTextMesh>().Text);
        Assert.Equal(segundos, GameObject.Find("Segundos").GetComponent<EasyFontTextMesh>().Text);
        // The clock shows 1:15 and 2:05. One star is lost per ten seconds: 10 - 7 = 3, while 10 -
        // 12 = -2 is held at 1.
        Assert.Equal(estrellas, GameObject.Find("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text);
        Assert.Equal(int.Parse(estrellas), DatosJuego.Estrellas);
    }
}
