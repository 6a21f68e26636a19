/*
 * Drives the album scene and its picture puzzle through the host's command list, then checks scene
 * objects, saved DatosJuego values and printed output. Each test sets saved data, enters a scene
 * with EntrarEnJuego, and passes commands such as tocar, esperar, arrastrar and escape to Ordenes.
 * The text Ordenes returns holds lines such as [escena], [url] and [sonido] printed while those
 * commands ran. The helpers look objects up by the host's names: a button counts as shown by its
 * collider, and a card as revealed by its Cromo child. A puzzle tile is found by its place in
 * Engine.Objects, numbered from 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The album of cards (Coleccion) and its picture puzzle (Mosaico).</summary>
public class ColeccionTests : Prueba
{
    /// <summary>
    /// Every puzzle tile is a clone with this same name, so the tests address the n-th one as
    /// Tile#n, the form TileEn builds.
    /// </summary>
    private const string Tile = "MosaicoTile(Clone)";

    private static GameObject Objeto(string nombre) { return Anfitrion.Buscar(nombre); }

    /// <summary>
    /// A hidden button keeps its object but has its SphereCollider turned off, and that is what
    /// this reads. Objeto gives null for a missing object, so asking about a missing button throws
    /// here instead of answering false.
    /// </summary>
    private static bool Visible(string boton) { return Objeto(boton).GetComponent<SphereCollider>().enabled; }

    // The card's picture is shown, or its empty slot.
    private static bool Descubierto(string cromo) { return Objeto(cromo).transform.Find("Cromo").gameObject.activeSelf; }

    private static MosaicoTile[] Tiles()
    {
        // The order of Engine.Objects fixes the numbering: the tests treat tiles[i] as the object
        // the host names Tile#(i+1).
        return Engine.Objects.Where(o => o.name == Tile).Select(o => o.GetComponent<MosaicoTile>()).ToArray();
    }

    // The host's name for the tile that now lies at a point.
    private static string TileEn(Vector3 punto)
    {
        MosaicoTile[] tiles = Tiles();
        // A tile counts as lying at the point when |dx| + |dy| is under 0.1. If no tile is there,
        // FindIndex gives -1 and the name comes out as Tile#0.
        int i = System.Array.FindIndex(tiles, t => Mathf.Abs(t.transform.position.x - punto.x) + Mathf.Abs(t.transform.position.y - punto.y) < 0.1f);
        return Tile + "#" + (i + 1);
    }

    [Fact]
    public void Album_AbreEnLaPaginaPedidaMuestraLosCromosYValoraLaApp()
    {
        // Twenty stars are enough for Cromo2, which the theory below unlocks at 15, but short of
        // the 30 that Cromo3 shows it needs.
        DatosJuego.Estrellas = 20;
        EntrarEnJuego("Coleccion", 0, 0, 3);
        GameManager.Instance.PaginasAPasar = 1;                 // as the menu queues it after a new card
        UnityEngine.SceneManagement.SceneManager.LoadScene("Coleccion");
        Ordenes("esperar 1");
        Assert.NotNull(Objeto("Hoja0"));                        // closed for 1.2 s
        Assert.Null(Objeto("Hoja1"));
        Assert.True(GameManager.Instance.EnPantallaColeccion);

        Ordenes("esperar 2.5");                                 // two turns: the second spread
        Assert.Null(Objeto("Hoja2"));
        Assert.NotNull(Objeto("Hoja3"));
        Assert.NotNull(Objeto("Hoja4"));
        Assert.True(Visible("BotonAtras"));
        Assert.False(Visible("BotonAdelante"));
        Assert.False(Descubierto("Cromo3"));
        // A locked card shows its empty slot, whose CantidadDesbloqueo text is the star count
        // needed: here 30, against the 20 held.
        Assert.Equal("30", Objeto("Cromo3").transform.Find("CromoVacio").Find("CantidadDesbloqueo").GetComponent<EasyFontTextMesh>().Text);

        Ordenes("tocar BotonAtras", "esperar 1.5");
        Assert.NotNull(Objeto("Hoja1"));
        Assert.Null(Objeto("Hoja3"));
        // Going back one spread shows Cromo1 and Cromo2 revealed, and revealing Cromo2 also saved
        // it, while Cromo4 is still unsaved.
        Assert.True(Descubierto("Cromo1") && Descubierto("Cromo2"));
        Assert.True(DatosJuego.GetCromo("Cromo2"));
        Assert.False(DatosJuego.GetCromo("Cromo4"));
        Assert.False(Descubierto("CromoValorar"));

        // Backing out of the rating prompt opens no link and plays OcultarValorar. Confirming
        // prints the store link, reloads Coleccion and sets Valorado, and three seconds later the
        // rating card is revealed and saved.
        string cancelado = Ordenes("tocar BotonValorar", "tocar BotonAtrasValorar", "esperar 2");
        Assert.DoesNotContain("[url]", cancelado);
        Assert.Equal("OcultarValorar", Objeto("ColeccionablesManager").GetComponent<Animator>().state);
        string valorado = Ordenes("tocar BotonValorar", "tocar BotonConfirmarValoracion", "esperar 2.5");
        Assert.Contains("[url] market://details?id=com.BraraFen.BuddySchool", valorado);
        Assert.Contains("[escena] Coleccion", valorado);
        Assert.True(DatosJuego.Valorado);
        Ordenes("esperar 3");
        Assert.True(Descubierto("CromoValorar"));
        Assert.True(DatosJuego.GetCromo("CromoValorar"));

        string salida = Ordenes("tocar BotonSalir", "escape", "esperar 1.5");
        // Splitting on the marker gives one more piece than it has occurrences. So 2 pieces mean
        // exactly one scene change, although both the exit button and Escape were used.
        Assert.Equal(1, salida.Split("[escena]").Length - 1);
        Assert.Equal("Menu", Engine.ActiveSceneName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Album_LasPaginasNoPasanDeLosExtremos()
    {
        EntrarEnJuego("Coleccion", 0, 0, 3);
        Ordenes("esperar 2.5");
        // Back from the first spread closes the album, and a second Back while it is closed opens
        // nothing.
        Ordenes("tocar BotonAtras", "esperar 1.5");
        Assert.NotNull(Objeto("Hoja0"));                        // closed again
        Assert.Null(Objeto("Hoja1"));
        Assert.False(Visible("BotonAtras"));
        Assert.True(Visible("BotonAdelante"));
        Ordenes("tocar BotonAtras", "esperar 1.5");
        Assert.Null(Objeto("Hoja1"));

        // Two Forward turns reach the last spread, and a third leaves it in place.
        Ordenes("tocar BotonAdelante", "esperar 1.5", "tocar BotonAdelante", "esperar 1.5");
        Assert.NotNull(Objeto("Hoja3"));                        // the last spread
        Assert.False(Visible("BotonAdelante"));
        Assert.True(Visible("BotonAtras"));
        Ordenes("tocar BotonAdelante", "esperar 1.5");
        Assert.NotNull(Objeto("Hoja3"));
        // Opening a game from the album loads that game's scene and sets TemaColeccion to the
        // object named DorsoMemory.
        Assert.Contains("[escena] Memory", Ordenes("tocar FichaMemory", "esperar 1.2"));
        Assert.Equal("DorsoMemory", GameManager.Instance.TemaColeccion.name);

        GameManager.Instance.PaginasAPasar = 2;                 // more turns than the album has pages
        UnityEngine.SceneManagement.SceneManager.LoadScene("Coleccion");
        Ordenes("esperar 4.5");
        Assert.NotNull(Objeto("Hoja3"));
        Assert.True(Visible("BotonAtras"));
        Assert.False(Visible("BotonAdelante"));
        Ordenes("tocar BotonAtras", "esperar 2.5");             // and no turn left over follows this one
        Assert.NotNull(Objeto("Hoja1"));
        Assert.Null(Objeto("Hoja3"));
    }

    /// <summary>
    /// With 14 stars Cromo2 stays locked, and with 15 it is revealed. The rating card follows
    /// Valorado or Premium alone, whatever the stars.
    /// </summary>
    [Theory]
    [InlineData(14, false, false)]
    [InlineData(15, true, false)]
    [InlineData(15, false, true)]
    public void Cromo_SeDesbloqueaPorEstrellasYElDeValorarPorValorarOPremium(int estrellas, bool valorado, bool premium)
    {
        DatosJuego.Estrellas = estrellas;
        DatosJuego.Valorado = valorado;
        DatosJuego.Premium = premium;
        EntrarEnJuego("Coleccion", 0, 0, 3);
        Ordenes("esperar 2.5");
        Assert.True(Descubierto("Cromo1"));
        Assert.Equal(estrellas >= 15, Descubierto("Cromo2"));
        Assert.Equal(estrellas >= 15, DatosJuego.GetCromo("Cromo2"));
        Assert.Equal(valorado || premium, Descubierto("CromoValorar"));
        Assert.Equal(valorado || premium, DatosJuego.GetCromo("CromoValorar"));
    }

    [Fact]
    public void Mosaico_DesdeElAlbumSeResuelveYVuelveConLasEstrellas()
    {
        DatosJuego.Estrellas = 20;
        EntrarEnJuego("Coleccion", 0, 0, 3);
        Ordenes("esperar 2.5", "tocar BotonAdelante", "esperar 1.5", "tocar FichaPuzzle", "esperar 3");
        // Up, up, down ends on 9, and six presses each way are expected to stop at the ends of the
        // range, 49 and 4.
        Ordenes("tocar BtnSubirPiezas", "tocar BtnSubirPiezas", "tocar BtnBajarPiezas");
        Assert.Equal("9", Objeto("NumeroPiezas").GetComponent<EasyFontTextMesh>().Text);
        for (int i = 0; i < 6; i++) Ordenes("tocar BtnSubirPiezas");
        Assert.Equal("49", Objeto("NumeroPiezas").GetComponent<EasyFontTextMesh>().Text);
        for (int i = 0; i < 6; i++) Ordenes("tocar BtnBajarPiezas");
        Assert.Equal("4", Objeto("NumeroPiezas").GetComponent<EasyFontTextMesh>().Text);

        Ordenes("tocar BotonPlay", "esperar 2.5");
        MosaicoTile[] tiles = Tiles();
        // With 4 pieces every cell lies at ±1.875 in both x and y, checked as a summed deviation
        // under 0.01.
        Assert.Equal(4, tiles.Length);
        Assert.Equal("PuzzleBuddy", Objeto("Muestra").GetComponent<SpriteRenderer>().sprite.name);
        // Each tile's starting place is its own cell, and the drags below use these places to find
        // where each tile belongs.
        Vector3[] celdas = tiles.Select(t => t.transform.position).ToArray();
        Assert.All(celdas, c => Assert.True(Mathf.Abs(Mathf.Abs(c.x) - 1.875f) + Mathf.Abs(Mathf.Abs(c.y) - 1.875f) < 0.01f));
        Ordenes("esperar 3");
        Assert.True(tiles.All(t => !t.Resuelta));               // shuffled after 3 s, none in its cell

        // A tile is put in place by dropping it on whatever tile now sits in its cell, as the next
        // test shows. Tiles already solved are skipped.
        for (int i = 0; i < 4; i++)
            if (!tiles[i].Resuelta) Ordenes("arrastrar " + Tile + "#" + (i + 1) + " " + TileEn(celdas[i]), "esperar 1.2");
        string final = Ordenes("esperar 1");
        Assert.Contains("[musica] Victory: Victoria", final);
        int segundos = int.Parse(Objeto("Minutos").GetComponent<EasyFontTextMesh>().Text) * 60 + int.Parse(Objeto("Segundos").GetComponent<EasyFontTextMesh>().Text);
        // Expected stars for 4 pieces are max(1, 10 - seconds / 4) in whole numbers. So 13 s give
        // 10 - 3 = 7, and 36 s or more give 1.
        int ganadas = System.Math.Max(1, 10 - segundos / (2 * (4 / 2)));
        Assert.Equal(ganadas.ToString(), Objeto("NumeroEstrellas").GetComponent<EasyFontTextMesh>().Text);
        Assert.Equal(20 + ganadas, DatosJuego.Estrellas);
        Assert.False(DatosJuego.GetJugado(3));                  // from the album: no game marked played

        string vuelta = Ordenes("tocar 0 -1.5", "esperar 3.2");       // BotonVictoria; the interstitial stops time for 2 s
        Assert.Contains("[anuncio] intersticial mostrado", vuelta);
        Assert.Contains("[escena] Coleccion", vuelta);
        // Right after the return, the frame still shows the 20 stars held before the puzzle.
        Assert.Equal("20", Objeto("MarcoEstrellas").GetComponentInChildren<EasyFontTextMesh>().Text);
        Ordenes("esperar 2.5");                                 // EntregarEstrellas, then one a tenth of a second
        Assert.Equal((20 + ganadas).ToString(), Objeto("MarcoEstrellas").GetComponentInChildren<EasyFontTextMesh>().Text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MosaicoTile_SoltadoEnOtraCeldaVuelveYEnLaSuyaSeColocaYApartaALaQueHabia()
    {
        DatosJuego.Estrellas = 20;
        EntrarEnJuego("Coleccion", 0, 0, 3);
        Ordenes("esperar 2.5", "tocar BotonAdelante", "esperar 1.5", "tocar FichaPuzzle", "esperar 3", "tocar BotonPlay", "esperar 2.5");
        MosaicoTile[] tiles = Tiles();
        Vector3[] celdas = tiles.Select(t => t.transform.position).ToArray();
        Ordenes("esperar 3");
        Vector3 antes = tiles[0].transform.position;
        string ocupante = TileEn(celdas[0]);
        // Picks the lowest-numbered tile that is neither tile 1 nor the one in tile 1's cell, so
        // the drop lands on a wrong cell.
        string otro = Enumerable.Range(1, 4).Select(i => Tile + "#" + i).First(n => n != Tile + "#1" && n != ocupante);
        Vector3 posOtro = Objeto(otro).transform.position;

        // A wrong drop sounds Error and leaves both tiles where they were.
        string mal = Ordenes("arrastrar " + Tile + "#1 " + otro, "esperar 1.2");
        Assert.Contains("[sonido] Error", mal);
        Assert.True(Vector3.Distance(antes, tiles[0].transform.position) < 0.01f);
        Assert.True(Vector3.Distance(posOtro, Objeto(otro).transform.position) < 0.01f);
        Assert.False(tiles[0].Resuelta);

        // Dropping on the occupant of its own cell solves tile 1. Tile 1 takes the cell, and the
        // occupant moves to where tile 1 was.
        string bien = Ordenes("arrastrar " + Tile + "#1 " + ocupante, "esperar 1.2");
        Assert.Contains("[sonido] Acierto", bien);
        Assert.True(tiles[0].Resuelta);
        Assert.True(Vector3.Distance(celdas[0], tiles[0].transform.position) < 0.01f);
        Assert.True(Vector3.Distance(antes, Objeto(ocupante).transform.position) < 0.01f);
    }

    [Fact]
    public void Mosaico_EnPausaSeReanudaOSeVuelveAlAlbum()
    {
        EntrarEnJuego("Mosaico", 0, 0, -1);
        // The puzzle is entered directly, not from the album, so the test supplies the picture the
        // album would have set in TemaColeccion.
        GameManager.Instance.TemaColeccion = Escena.Imagen("Tema", 600, 600);
        Ordenes("esperar 2", "tocar BotonPlay", "tocar BotonPausa", "esperar 1");
        // Pause stops time with timeScale 0, and Reanudar sets it back to 1. Abandonar then
        // reports resultado=Abandona and returns to the album.
        Assert.Equal(0, Time.timeScale);
        Ordenes("tocar BotonReanudar");
        Assert.Equal(1, Time.timeScale);
        string salida = Ordenes("tocar BotonPausa", "esperar 1", "tocar BotonAbandonar", "esperar 1.2");
        Assert.Contains("resultado=Abandona", salida);
        Assert.Contains("[escena] Coleccion", salida);
    }
}
