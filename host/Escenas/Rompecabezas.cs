using UnityEngine;

/// <summary>
/// Stand-in for the "Rompecabezas" scene: DidacticoManager with the model picture and its title, the
/// piece selector (2, 4, 6 or 9) and a set of turning tiles for each size. An orthographic camera: the
/// tiles and the selector's buttons have 3D colliders, which DidacticoManager and SelectorPiezas ray
/// cast along the view; the other buttons are 2D. The sets wait off stage (x = 30); the clip that
/// follows FinElegirNivel brings in the one whose size the animator's "Piezas" holds and takes the
/// selector and the skip button (no tutorial here) away; the "End" clip puts the victory screen in
/// place of the tiles.
/// </summary>
public static class Rompecabezas
{
    const int CapaTiles = 10, CapaSelector = 11;
    const float FueraDeEscena = 30f;

    public static void Construir()
    {
        PartesJuego.Construir<SkipTutorial>(true);

        // Built before DidacticoManager, so its Localizator has started when the title is set.
        Localizator titulo = Escena.Traducido("Titulo", null, "", 0, 4.3f);
        titulo.LocalizeOnEnable = false;

        GameObject selector = Escena.Objeto("SelectorPiezas", null, 0, -3.8f);
        SelectorPiezas sel = selector.Con<SelectorPiezas>();
        sel._textoNumeroPiezas = Escena.Texto("NumeroPiezas", selector.transform, "2");
        sel._opciones = new[] { 2, 4, 6, 9 };
        sel._mascaraBotones = 1 << CapaSelector;
        BotonSelector("BtnBajarPiezas", selector.transform, -1.5f);
        BotonSelector("BtnSubirPiezas", selector.transform, 1.5f);
        BotonSelector("BotonPlay", selector.transform, 3.5f);

        GameObject dmObjeto = Escena.Objeto("DidacticoManager");
        DidacticoManager dm = dmObjeto.Con<DidacticoManager>();
        dm.nombreAnaliticas = "Rompecabezas";
        dm.Titulo = titulo;
        dm.Modelo = Escena.Dibujo(Escena.Objeto("Modelo", null, -7.5f, 0.5f), null);
        dm._colorPruebas = Color.white;
        dm._mascaraTiles = 1 << CapaTiles;

        int[,] cortes = { { 1, 2 }, { 2, 2 }, { 3, 2 }, { 3, 3 } };
        GameObject[] juegos = new GameObject[4];
        dm.Tiles = new TileController[2 + 4 + 6 + 9];
        int t = 0;
        for (int j = 0; j < 4; j++)
        {
            int h = cortes[j, 0], v = cortes[j, 1];
            juegos[j] = Escena.Objeto("Piezas" + h * v, null, FueraDeEscena, 0.5f);
            for (int i = 0; i < h * v; i++)
                dm.Tiles[t++] = Tile(juegos[j].transform, h * v, i, 5f / h, 5f / v, (i % h + 0.5f) * 5f / h - 2.5f, 2.5f - (i / h + 0.5f) * 5f / v);
        }

        dmObjeto.Con<ClipsJuego>();
        ClipPiezas clip = dmObjeto.Con<ClipPiezas>();
        clip.Juegos = juegos;
        clip.Selector = selector;
        Animator anim = Escena.Animador(dmObjeto);
        anim.AddEvent("", 0.5f, "PlayWhoses");
        anim.AddEvent("", 1f, "ComprobarTutorial");
        anim.AddEvent("FinElegirNivel", 0.5f, "PrepararPuzle");
        anim.AddEvent("FinElegirNivel", 0.5f, "MostrarPiezas");
        anim.AddEvent("FinElegirNivel", 0.5f, "OcultarObjeto", "BotonSaltarTutorial");
        foreach (GameObject juego in juegos) anim.AddEvent("End", 0.5f, "OcultarObjeto", juego.name);
        anim.AddEvent("End", 0.5f, "MostrarVentana", "PantallaVictoria");
    }

    static void BotonSelector(string nombre, Transform padre, float x)
    {
        GameObject go = Escena.Objeto(nombre, padre, x, 0);
        go.layer = CapaSelector;
        go.Con<BoxCollider>();
        Escena.Dibujo(go, nombre);
    }

    static TileController Tile(Transform juego, int piezas, int posicion, float ancho, float alto, float x, float y)
    {
        GameObject go = Escena.Objeto("Tile" + piezas + "_" + posicion, juego, x, y);
        go.layer = CapaTiles;
        go.Con<BoxCollider>().size = new Vector3(ancho, alto, ancho);
        TileController tile = go.Con<TileController>();
        tile.PiezasPuzzle = piezas;
        tile.PosicionPieza = posicion;
        tile.Pieza = Escena.Objeto("Pieza", go.transform).transform;
        tile.Opciones = new SpriteRenderer[4];
        for (int c = 0; c < 4; c++) tile.Opciones[c] = Escena.Dibujo(Escena.Objeto("Cara" + c, tile.Pieza), null);
        return tile;
    }

    /// <summary>Stands in for the clip after FinElegirNivel: the chosen set comes in, the selector leaves.</summary>
    class ClipPiezas : MonoBehaviour
    {
        public GameObject[] Juegos;
        public GameObject Selector;

        void MostrarPiezas()
        {
            int piezas = (int)GetComponent<Animator>().parameters["Piezas"];
            foreach (GameObject juego in Juegos)
                juego.transform.localPosition = new Vector3(juego.name == "Piezas" + piezas ? 0 : FueraDeEscena, 0.5f, 0);
            Selector.transform.localPosition = new Vector3(0, -3.8f - FueraDeEscena, 0);
        }
    }
}
