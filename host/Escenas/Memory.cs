using UnityEngine;

/// <summary>
/// Stand-in for the "Memory" scene: MemoryManager with its clip events, the buddy, the board
/// (MemoryPuzzle) and the tile prefab, the picture pairs (fruits, instruments) with their backs,
/// the operations of levels 1 and 2, and the piece selector of the album mode, waiting below the
/// screen until ElegirNivel brings it in (FinElegirNivel takes it away). An orthographic camera:
/// the tiles and the selector's buttons have 3D colliders, which MemoryManager and SelectorPiezas
/// ray cast along the view; the other buttons are 2D. BienTotal brings the victory screen in.
/// </summary>
public static class Memory
{
    public const int CapaTiles = 8;

    public static readonly string[] Instrumentos = { "Tambor", "Guitarra", "Trompeta", "Piano" };

    public static void Construir()
    {
        PartesJuego.Construir<SkipTutorial>(true);

        GameObject buddy = Escena.Objeto("BuddyInicio", null, -6, -3);
        Escena.Dibujo(buddy, "buddy");
        buddy.Con<Animator>();
        buddy.Con<BuddyAnimations>();

        Escena.Objeto("MemoryPuzzle");

        GameObject go = Escena.Objeto("MemoryManager");
        // The Animator goes before MemoryManager, so its start clip (the album intro) begins first and
        // MemoryManager.Start's Play("InicioEscenaSinSeleccion") replaces it in the menu mode.
        Animator anim = go.Con<Animator>();
        anim.AddEvent("", 1.5f, "ComprobarTutorial");
        anim.AddEvent("InicioEscenaSinSeleccion", 1f, "PrepararPuzle");
        anim.AddEvent("ElegirNivel", 0f, "MostrarVentana", "SelectorPiezas");
        anim.AddEvent("FinElegirNivel", 0f, "OcultarObjeto", "SelectorPiezas");
        anim.AddEvent("FinElegirNivel", 1f, "PrepararPuzle");
        anim.AddEvent("BienTotal", 0f, "MostrarVentana", "PantallaVictoria");
        go.Con<ClipsJuego>();
        MemoryManager mm = go.Con<MemoryManager>();
        mm.nombreAnaliticas = "Memory";
        mm._mascaraTiles = 1 << CapaTiles;
        mm._prefabTile = Tile();
        mm.parejaEjercicio = new[] { Parejas("Frutas", Datos.Variantes[2]), Parejas("Instrumentos", Instrumentos) };
        mm.reversoEjercicio = new[] { Escena.Imagen("ReversoFrutas"), Escena.Imagen("ReversoInstrumentos") };
        mm.parametrosA = new[] { Operacion(AjusteParametrosSO.TipoOperacion.suma, 1, 3, 1, 3), Operacion(AjusteParametrosSO.TipoOperacion.suma, 1, 5, 1, 5), Operacion(AjusteParametrosSO.TipoOperacion.resta, 1, 10, 1, 5) };
        mm.parametrosB = new[] { Operacion(AjusteParametrosSO.TipoOperacion.suma, 1, 3, 1, 3), Operacion(AjusteParametrosSO.TipoOperacion.suma, 1, 6, 1, 6), Operacion(AjusteParametrosSO.TipoOperacion.resta, 1, 12, 1, 6) };

        // Album mode: the selector of 6 to 24 tiles and a way back to the album.
        GameObject selector = Escena.Objeto("SelectorPiezas", null, 0, -12);
        SelectorPiezas sp = selector.Con<SelectorPiezas>();
        sp._mascaraBotones = 1 << Escena.CapaBotones;
        sp._opciones = new[] { 6, 8, 12, 16, 20, 24 };
        sp._textoNumeroPiezas = Escena.Texto("NumeroPiezas", selector.transform, "6");
        BotonSelector("BtnBajarPiezas", selector.transform, -2);
        BotonSelector("BtnSubirPiezas", selector.transform, 2);
        BotonSelector("BotonPlay", selector.transform, 0, 1.5f);
        Escena.Boton<BotonMemory>("BotonMemory", selector.transform, 3, 1.5f)._escena = "Coleccion";
    }

    // A tile: back and face sprites, the operation texts (hidden until used), the green tick and
    // a unit box on the tile layer.
    private static GameObject Tile()
    {
        GameObject tile = Escena.Prefab("Tile");
        tile.layer = CapaTiles;
        tile.Con<BoxCollider>();
        MemoryTile t = tile.Con<MemoryTile>();
        t._dorso = Escena.Dibujo(Escena.Objeto("Dorso", tile.transform), "dorso", 1);
        t._cara = Escena.Dibujo(Escena.Objeto("Cara", tile.transform), null, 0);
        t._textoDorso = Escena.Texto("TextoDorso", tile.transform, "");
        t._textoDorso.gameObject.SetActive(false);
        t._textoCara = Escena.Texto("TextoCara", tile.transform, "");
        t._textoCara.gameObject.SetActive(false);
        GameObject tick = Escena.Objeto("TickVerde", tile.transform);
        Escena.Dibujo(tick, "tickVerde", 2);
        t._tickVerde = tick.Con<Animator>();
        return tile;
    }

    // Four pairs: each picture twice, the two sharing their Nombre.
    private static CategoriaSO Parejas(string nombre, string[] imagenes)
    {
        CategoriaSO c = new CategoriaSO { name = nombre, NombreCategoria = nombre, Variantes = new VarianteSO[8] };
        for (int i = 0; i < 4; i++) c.Variantes[i] = c.Variantes[i + 4] = Datos.Variante(imagenes[i]);
        return c;
    }

    // Only difficulty 0 is used by Memory.
    private static AjusteParametrosSO Operacion(AjusteParametrosSO.TipoOperacion tipo, int min1, int max1, int min2, int max2)
    {
        AjusteParametrosSO p = new AjusteParametrosSO { tipoOperacion = tipo };
        p.operando1Min[0] = min1;
        p.operando1Max[0] = max1;
        p.operando2Min[0] = min2;
        p.operando2Max[0] = max2;
        return p;
    }

    private static void BotonSelector(string nombre, Transform padre, float x, float y = 0)
    {
        GameObject b = Escena.Objeto(nombre, padre, x, y);
        b.layer = Escena.CapaBotones;
        b.Con<BoxCollider>();
        Escena.Dibujo(b, nombre);
    }
}
