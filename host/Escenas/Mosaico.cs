using UnityEngine;

/// <summary>
/// Stand-in for the "Mosaico" scene: the album's picture puzzle. The shared game parts with a
/// perspective camera (taps and drags are 3D ray casts), MosaicoManager with the clip events of its
/// intro (ComprobarTutorial shows the piece selector), of FinElegirNivel (PrepararPuzle) and of the
/// win (the victory screen comes in through ClipsJuego), the walking buddy, the piece selector
/// (2 x 2 up to 7 x 7) on the right, the sample picture on the left, and the tile prefab on the tile
/// layer. MosaicoPuzzle lies 7.52 in front of the camera, the depth at which MosaicoManager turns
/// the pointer into a world point, so a dragged tile stays under the pointer. The victory and leave
/// buttons go back to the album, the only way in; the pause window waits lower than the shared one,
/// where the camera's ray still reaches its buttons.
/// </summary>
public static class Mosaico
{
    public const int CapaTiles = 8;

    public static void Construir()
    {
        PartesJuego partes = PartesJuego.Construir<SkipTutorial>(false);
        partes.PantallaVictoria.GetComponentInChildren<BotonVictoria>()._escena = "Coleccion";
        partes.VentanaPausa.GetComponentInChildren<BotonAbandonar>()._escena = "Coleccion";

        GameObject tile = Escena.Prefab("MosaicoTile");
        tile.layer = CapaTiles;
        tile.Con<BoxCollider>();
        MosaicoTile mt = tile.Con<MosaicoTile>();
        mt._cara = Escena.Dibujo(Escena.Objeto("Cara", tile.transform), null);
        mt._feedbackPositivo = Escena.Objeto("FeedbackPositivo", tile.transform).Con<Animator>();
        mt._mascaraTiles = 1 << CapaTiles;

        GameObject gestor = Escena.Objeto("MosaicoManager");
        MosaicoManager manager = gestor.Con<MosaicoManager>();
        manager.nombreAnaliticas = "Mosaico";
        manager._prefabTile = tile;
        manager._mascaraTiles = 1 << CapaTiles;
        manager._muestra = Escena.Dibujo(Escena.Objeto("Muestra", null, -8.5f, 2), null);
        Animator animador = gestor.Con<Animator>();
        animador.AddEvent("", 1.5f, "ComprobarTutorial");
        animador.AddEvent("FinElegirNivel", 1f, "PrepararPuzle");
        animador.AddEvent("BienTotal", 0f, "MostrarVentana", "PantallaVictoria");
        gestor.Con<ClipsJuego>();

        GameObject buddy = Escena.Objeto("BuddyInicio", null, -8.5f, -3);
        Escena.Dibujo(buddy, "Buddy");
        buddy.Con<Animator>();
        buddy.Con<BuddyAnimations>();

        Escena.Objeto("MosaicoPuzzle", null, 0, 0, -10 + 7.52f);

        GameObject selector = Escena.Objeto("SelectorPiezas", null, 8.5f, 0);
        SelectorPiezas sp = selector.Con<SelectorPiezas>();
        sp._mascaraBotones = 1 << Escena.CapaBotones;
        sp._opciones = new[] { 4, 9, 16, 25, 36, 49 };
        Escena.Traducido("TituloPiezas", selector.transform, "Piezas", 0, 3);
        sp._textoNumeroPiezas = Escena.Texto("NumeroPiezas", selector.transform, "4", 0, 1);
        foreach (string nombre in new[] { "BtnSubirPiezas", "BtnBajarPiezas", "BotonPlay" })
        {
            GameObject b = Escena.Objeto(nombre, selector.transform, 0, nombre == "BtnSubirPiezas" ? 2 : nombre == "BtnBajarPiezas" ? 0 : -2);
            b.layer = Escena.CapaBotones;
            b.Con<BoxCollider>();
            Escena.Dibujo(b, nombre);
        }
    }
}
