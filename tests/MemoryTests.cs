/*
 * Plays the memory game through the host by tapping tile positions, and drives MemoryPuzzleManager
 * on a board built by hand. Tiles reads the MemoryTile children of MemoryPuzzle. A tile counts as
 * face up when its y rotation is exactly 180, and TocarParejas groups tiles by Nombre so that the
 * first and last tile of each group make a pair. The tests cover winning from the menu and from
 * the album, abandoning, the flip-back rules of IndicarDestape, operation cards, stars over time,
 * and the manager's static events.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Memory: find the pairs, from the menu and from the album; and MemoryPuzzleManager.</summary>
public class MemoryTests : Prueba
{
    private static MemoryTile[] Tiles()
    {
        return GameObject.Find("MemoryPuzzle").GetComponentsInChildren<MemoryTile>();
    }

    private string Tocar(Component c)
    {
        Vector3 p = c.transform.position;
        // The 0.3 s after each tap lets the flip finish before any rotation is read.
        return Ordenes(string.Format(CultureInfo.InvariantCulture, "tocar {0} {1}", p.x, p.y), "esperar 0.3");
    }

    /// <summary>
    /// An exact float comparison, so it only holds once a flip has fully finished.
    /// </summary>
    private static bool Arriba(MemoryTile t) { return t.transform.eulerAngles.y == 180f; }

    private static string Texto(string nombre) { return GameObject.Find(nombre).GetComponent<EasyFontTextMesh>().Text; }

    // Taps each pair in turn; returns what the taps printed.
    private string TocarParejas()
    {
        string salida = "";
        // Relies on each name having exactly two tiles; for a group of one, First and Last would
        // be the same tile.
        foreach (IGrouping<string, MemoryTile> par in Tiles().GroupBy(t => t.Nombre))
        {
            salida += Tocar(par.First());
            Assert.True(Arriba(par.First()));
            salida += Tocar(par.Last());
        }
        return salida;
    }

    [Fact]
    public void DesdeElMenu_LasParejasGananYVuelvenAlMenu()
    {
        EntrarEnJuego("Memory", 0, 1, 5);
        Engine.Wait(3f);
        MemoryTile[] tiles = Tiles();
        Assert.Equal(8, tiles.Length);
        // Eight tiles carry the Instrumentos names, four distinct ones.
        Assert.Equal(Memory.Instrumentos.OrderBy(n => n), tiles.Select(t => t.Nombre).Distinct().OrderBy(n => n));
        Assert.Equal("ReversoInstrumentos", tiles[0]._dorso.sprite.texture.name);

        string salida = TocarParejas();
        // Four pairs produce four Acierto lines; Veces counts lines that match once trimmed.
        Assert.Equal(4, Veces(salida, "[sonido] Acierto"));
        Assert.All(tiles, t => Assert.True((bool)t._tickVerde.parameters["Pop"]));
        Assert.Equal("10", Texto("NumeroEstrellas"));
        Assert.True(DatosJuego.GetJugado(5));

        // Taps the world point (0, -1.5).
        Ordenes("tocar 0 -1.5", "esperar 3.5");            // BotonVictoria, in the window brought in
        Assert.Equal("Menu", Engine.ActiveSceneName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DesdeElAlbum_ElSelectorEligeLasPiezasYVuelveAlAlbum()
    {
        // The game order -1 is followed by flags that make the Memory scene reload as if opened
        // from the album, with the album theme as the tile backs.
        EntrarEnJuego("Memory", 0, 1, -1);
        GameManager.Instance.EnPantallaColeccion = true;
        GameManager.Instance.TemaColeccion = Escena.Imagen("TemaAlbum", 300, 300);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Memory");
        Engine.Frame();
        Engine.Wait(2f);
        Assert.Equal("ElegirNivel", GameObject.Find("MemoryManager").GetComponent<Animator>().state);
        Assert.Equal("6", Texto("NumeroPiezas"));

        // Two raises from the shown 6 lead to a board of 12 tiles, which are the first six Puzles,
        // each twice.
        Ordenes("tocar BtnSubirPiezas", "tocar BtnSubirPiezas", "tocar BotonPlay", "esperar 3");
        MemoryTile[] tiles = Tiles();
        Assert.Equal(12, tiles.Length);
        Assert.Equal(Datos.Puzles.Take(6).OrderBy(n => n), tiles.Select(t => t.Nombre).Distinct().OrderBy(n => n));
        Assert.All(tiles, t => Assert.Equal("TemaAlbum", t._dorso.sprite.texture.name));

        TocarParejas();
        Assert.Equal("10", Texto("NumeroEstrellas"));
        // A game played from the album does not mark order 5 as won, and victory returns to
        // Coleccion.
        Assert.False(DatosJuego.GetJugado(5));
        Ordenes("tocar 0 -1.5", "esperar 3.5");            // BotonVictoria, in the window brought in
        Assert.Equal("Coleccion", Engine.ActiveSceneName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Abandonar_NadaMasPausarVuelveAlMenu()
    {
        EntrarEnJuego("Memory", 0, 1, 5);
        Engine.Wait(3f);
        string salida = Ordenes("tocar BotonPausa", "esperar 0.2", "tocar BotonAbandonar", "esperar 1.5");
        Assert.Contains("resultado=Abandona", salida);
        Assert.Contains("[escena] Menu", salida);           // the pause's half second does not stop the time after
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void IndicarDestape_DistintasSeTapanTrasMedioSegundoOAlTercerToque()
    {
        EntrarEnJuego("Memory", 0, 1, 5);
        Engine.Wait(3f);
        IGrouping<string, MemoryTile>[] pares = Tiles().GroupBy(t => t.Nombre).ToArray();
        // Three tiles from three different pairs.
        MemoryTile a = pares[0].First(), b = pares[1].First(), c = pares[2].First();

        Tocar(a);
        string salida = Tocar(b);
        Assert.Contains("[sonido] Error", salida);
        Engine.Wait(0.4f);                                     // 0.43 s after the second turned up
        Assert.True(Arriba(a) && Arriba(b));
        Engine.Wait(0.4f);
        // At 0.83 s both mismatched tiles have flipped back.
        Assert.False(Arriba(a) || Arriba(b));

        Tocar(a);
        Tocar(b);
        Tocar(c);                                              // before the half second is up
        // The third tap turns the mismatched pair down at once, without waiting for the half
        // second.
        Assert.False(Arriba(a) || Arriba(b));
        Assert.True(Arriba(c));
        Tocar(pares[2].Last());
        Assert.True((bool)c._tickVerde.parameters["Pop"]);
        // Destapar refuses a tile that is already matched.
        Assert.False(c.Destapar());                            // a pair found stays up
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SortearOperaciones_CuatroResultadosDistintosConSusOperaciones()
    {
        EntrarEnJuego("Memory", 1, 1, 5);                     // sums of 1..3 and 1..3: five results
        Engine.Wait(3f);
        MemoryTile[] tiles = Tiles();
        Assert.Equal(4, tiles.Select(t => t.Nombre).Distinct().Count());
        foreach (MemoryTile t in tiles)
        {
            string cara = t._textoCara.Text;
            if (cara.Contains("+"))
                Assert.Equal(t.Nombre, cara.TrimEnd('=', ' ').Split('+').Sum(int.Parse).ToString());
            else
                Assert.Equal(t.Nombre, cara);
            Assert.Equal("+", t._textoDorso.Text);
        }
        // Exactly four faces show a sum, so each pair joins one number with one sum.
        Assert.Equal(4, tiles.Count(t => t._textoCara.Text.Contains("+")));
    }

    [Fact]
    public void Estrellas_UnaMenosCadaTresSegundosPorParejaYAlMenosUna()
    {
        EntrarEnJuego("Memory", 0, 1, 5);
        // Read by the test's name as one star lost per 3 s for each pair: 36.5 / (3 × 4 pairs) ≈
        // 3.04 takes 10 down to 7, while 125 s would fall below one star and is held at 1.
        foreach (var caso in new[] { (36.5f, "7"), (125f, "1") })
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Memory");
            Engine.Frame();
            Engine.Wait(1f + caso.Item1);                     // PrepararPuzle starts the clock at 1 s
            foreach (IGrouping<string, MemoryTile> par in Tiles().GroupBy(t => t.Nombre))
            {
                // Calling IndicarDestape directly matches every pair at the same moment on the
                // clock.
                MemoryManager.Instance.IndicarDestape(par.First());
                MemoryManager.Instance.IndicarDestape(par.Last());
            }
            Assert.Equal(caso.Item2, Texto("NumeroEstrellas"));
        }
    }

    [Fact]
    public void MemoryPuzzleManager_LaunchPuzzleYToques()
    {
        Escena.Camara(false);
        GameObject tablero = new GameObject("Tablero");
        // The 3 × 2 grid needs three hidden images, each used on two panels.
        tablero.transform.localScale = new Vector3(6, 4, 1);
        tablero.AddComponent<MeshRenderer>();
        MemoryPuzzleManager m = tablero.AddComponent<MemoryPuzzleManager>();
        m.PuzzleColumns = 3;
        m.PuzzleRows = 2;
        m.BackImage = Escena.Imagen("Dorso");
        m.HiddenImages = new[] { new Texture2D(10, 10) { name = "A" }, new Texture2D(10, 10) { name = "B" }, new Texture2D(10, 10) { name = "C" } };
        int aciertos = 0, resueltos = 0;
        // OnHit and OnSolved are static, so the finally block removes these handlers to keep them
        // from counting in later tests.
        MemoryPuzzleManager.HitAction alAcertar = () => aciertos++;
        MemoryPuzzleManager.SolveAction alResolver = () => resueltos++;
        MemoryPuzzleManager.OnHit += alAcertar;
        MemoryPuzzleManager.OnSolved += alResolver;
        try
        {
            m.LaunchPuzzle();
            Engine.Frame();
            MemoryPuzzlePanel[] paneles = tablero.GetComponentsInChildren<MemoryPuzzlePanel>();
            Assert.Equal(6, paneles.Length);
            // Launching the puzzle hides the board's own renderer.
            Assert.False(tablero.GetComponent<Renderer>().enabled);
            Assert.Equal(new[] { 0, 0, 1, 1, 2, 2 }, paneles.Select(p => p.Content).OrderBy(x => x));

            MemoryPuzzlePanel[] ordenados = paneles.OrderBy(p => p.Content).ToArray();
            Tocar(ordenados[0]);
            // After sorting by Content, indices 0 and 2 hold contents 0 and 1, a wrong pair.
            Tocar(ordenados[2]);
            Engine.Wait(0.3f);
            Assert.Equal(180f, ordenados[2].transform.eulerAngles.y);
            Engine.Wait(1.2f);                                 // a wrong pair flips back after a second
            Assert.Equal(0f, ordenados[2].transform.eulerAngles.y);
            Assert.Equal(0, aciertos);

            Tocar(ordenados[0]);
            Tocar(ordenados[1]);
            Tocar(ordenados[0]);                               // a matched pair takes no more taps
            Tocar(ordenados[1]);
            Engine.Wait(0.6f);
            Assert.Equal(1, aciertos);
            Assert.Equal(180f, ordenados[0].transform.eulerAngles.y);
            // The remaining panels are tapped in content order, which matches pairs 1 and 2.
            foreach (MemoryPuzzlePanel p in ordenados.Skip(2)) Tocar(p);
            Engine.Wait(0.3f);
            Assert.Equal(3, aciertos);
            Assert.Equal(1, resueltos);
            Assert.All(ordenados, p => Assert.Equal(180f, p.transform.eulerAngles.y));
            // Each panel's Image shows HiddenImages at its Content index.
            Assert.All(paneles, p => Assert.Same(m.HiddenImages[p.Content], p.transform.Find("Image").GetComponent<Renderer>().material.mainTexture));
            Assert.Empty(Engine.Errors);
        }
        finally
        {
            MemoryPuzzleManager.OnHit -= alAcertar;
            MemoryPuzzleManager.OnSolved -= alResolver;
        }
    }

    /// <summary>
    /// Lines are trimmed first, so trailing carriage returns or indentation do not stop a match.
    /// </summary>
    private static int Veces(string texto, string linea) { return texto.Split('\n').Count(l => l.Trim() == linea); }
}
