/*
 * Drives the Rompecabezas scene through scripted tap and wait orders, then checks on-screen text
 * meshes and the shared managers. Helpers find a tile by its "Tile{pieces}_{position}" name and
 * turn it back by the quarter taps its x rotation still lacks. The tests cover the piece
 * selector's bounds, how the picture is cut into tiles, win detection, stars by elapsed time, and
 * the return to the menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rompecabezas: choose how many pieces, turn each tile a quarter a tap until the picture is whole.</summary>
public class RompecabezasTests : Prueba
{
    /// <summary>
    /// Maps the model sprite's name to the expected title; a name missing here makes the lookup
    /// throw.
    /// </summary>
    static readonly Dictionary<string, string> Ingles = new Dictionary<string, string>
    {
        { "León", "Lion" }, { "Perro", "Dog" }, { "Cerdo", "Pig" }, { "Gato", "Cat" },
    };

    static string Texto(string nombre) { return GameObject.Find(nombre).GetComponent<EasyFontTextMesh>().Text; }

    static TileController Tile(int piezas, int posicion) { return GameObject.Find("Tile" + piezas + "_" + posicion).GetComponent<TileController>(); }

    // Taps that bring a tile back to its start (each quarter turn takes a second).
    void Girar(TileController tile, int cuartos)
    {
        for (int i = 0; i < cuartos; i++) Ordenes("tocar " + tile.name, "esperar 1.1");
    }

    /// <summary>
    /// A tile at 270 degrees needs (360 - 270) / 90 = 1 tap; at 0 it gives 4, a full turn ending
    /// where it began.
    /// </summary>
    static int CuartosQueFaltan(TileController tile) { return (360 - (int)System.Math.Round(tile.Pieza.eulerAngles.x)) / 90; }

    void Jugar(int subir)
    {
        EntrarEnJuego("Rompecabezas", 0, 1, 4);
        Engine.Wait(1.5f);
        // Each tap raises the count one size from 2, so subir 0 to 3 picks 2, 4, 6 or 9.
        for (int i = 0; i < subir; i++) Ordenes("tocar BtnSubirPiezas");
        Ordenes("tocar BotonPlay", "esperar 0.6");
    }

    [Fact]
    public void Juego_EligeSeisPiezasLasGiraHastaElDibujoGanaYVuelveAlMenu()
    {
        EntrarEnJuego("Rompecabezas", 0, 1, 4);
        Engine.Wait(1.5f);
        DidacticoManager dm = DidacticoManager.Instance;
        Assert.Equal(Ingles[dm.Modelo.sprite.name], Texto("Titulo"));

        Assert.Equal("2", Texto("NumeroPiezas"));
        Ordenes("tocar BtnBajarPiezas");
        Assert.Equal("2", Texto("NumeroPiezas"));
        // Four taps up read 4, 6, 9 and 9, so the count stops at its last size; the tap down
        // before left 2 at its floor.
        string[] vistos = Enumerable.Range(0, 4).Select(_ => { Ordenes("tocar BtnSubirPiezas"); return Texto("NumeroPiezas"); }).ToArray();
        Assert.Equal(new[] { "4", "6", "9", "9" }, vistos);
        // One tap down from 9 gives 6 before play starts.
        Ordenes("tocar BtnBajarPiezas", "tocar BotonPlay", "esperar 0.6");

        // The six tiles of a 3 x 2 grid, each face cut from one variant: piece 4 is the middle of the bottom row.
        TileController[] tiles = Enumerable.Range(0, 6).Select(i => Tile(6, i)).ToArray();
        Assert.All(dm.Tiles.Where(t => t.PiezasPuzzle != 6), t => Assert.Null(t.Opciones[0].sprite));
        Sprite[] caras = tiles[4].Opciones.Select(o => o.sprite).ToArray();
        // Each face is a third of the 400 wide picture and half its 200 height; x 400/3 and y 0 is
        // the middle column of the bottom row.
        Assert.All(caras, s => Assert.Equal(new Rect(400f / 3, 0, 400f / 3, 200), s.rect));
        Assert.Same(dm.Modelo.sprite.texture, caras[0].texture);
        // Four distinct textures, the first being the model's own.
        Assert.Equal(4, caras.Select(s => s.texture).Distinct().Count());
        Assert.Equal(new Rect(0, 200, 400f / 3, 200), tiles[0].Opciones[0].sprite.rect);

        foreach (TileController tile in tiles) Girar(tile, CuartosQueFaltan(tile));
        Ordenes("esperar 0.6");
        Assert.True(DatosJuego.GetJugado(4));
        int segundos = int.Parse(Texto("Minutos")) * 60 + int.Parse(Texto("Segundos"));
        // At six pieces a star goes every 3 * (6 / 2) = 9 s: 20 s gives 10 - 2 = 8.
        int estrellas = Mathf.Max(1, 10 - segundos / 9);
        Assert.Equal(estrellas.ToString(), Texto("NumeroEstrellas"));
        Assert.Equal(estrellas, GameManager.Instance.Estrellas);

        string salida = Ordenes("tocar BotonVictoria", "esperar 3.5");
        Assert.Contains("[escena] Menu", salida);
        Ordenes("esperar 4");                                  // the menu's VolverDePuzzle brings the stars in
        Assert.Equal(estrellas.ToString(), Texto("TextoEstrellas"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PosicionIncorrecta_DescuentaLaPiezaQueSeApartaDeSuSitio()
    {
        Jugar(0);
        TileController a = Tile(2, 0), b = Tile(2, 1);
        Girar(a, CuartosQueFaltan(a));
        // One more quarter takes a off its place, so righting b must not yet win; three taps later
        // a is whole again.
        Girar(a, 1);
        Girar(b, CuartosQueFaltan(b));
        Ordenes("esperar 1");
        Assert.False(DatosJuego.GetJugado(4));
        Girar(a, 3);
        Ordenes("esperar 1");
        Assert.True(DatosJuego.GetJugado(4));
    }

    [Theory]
    [InlineData(0, 7, "0", "07", 8)]      // 2 pieces: a star every 3 s
    [InlineData(3, 25, "0", "25", 8)]     // 9 pieces: every 3 * (9 / 2) = 12 s
    [InlineData(1, 100, "1", "40", 1)]    // never under one
    public void PartidaTerminada_EstrellasPorTiempo(int subir, float espera, string minutos, string segundos, int estrellas)
    {
        Jugar(subir);
        Engine.Wait(espera);
        // Ending the game directly skips the turning, so only elapsed time sets the stars.
        DidacticoManager.Instance.PartidaTerminada();
        Assert.Equal(minutos, Texto("Minutos"));
        Assert.Equal(segundos, Texto("Segundos"));
        Assert.Equal(estrellas.ToString(), Texto("NumeroEstrellas"));
        Assert.Equal(estrellas, GameManager.Instance.Estrellas);
    }

    [Theory]
    [InlineData(0, "4")]    // one size up after a won Memory
    [InlineData(2, "9")]    // and never past the last
    public void SelectorPiezas_EmpiezaUnTamanoMasTrasGanarMemory(int nivel, string piezas)
    {
        // With nivel 2 the size after it would pass 9, so the selector stays at 9.
        DatosJuego.SetDificultad("memory", 0, nivel, 1);
        EntrarEnJuego("Rompecabezas", nivel, 1, 4);
        Assert.Equal(piezas, Texto("NumeroPiezas"));
    }
}
