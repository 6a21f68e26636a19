/*
 * Lays out the Puzzle scene on an orthographic camera. The shared parts come first. Then one
 * object carries the Animator with the clip events, ClipsJuego and PuzzleManager, whose fields
 * take the precision steps, the piece layer mask, white and black, and each theme's names with
 * matching sprites. A loop then builds the five columns and hands them to PuzzleManager as
 * ElementoPuzzle entries, so the manager reaches every silhouette, shadow, piece and name through
 * that array.
 */
using UnityEngine;

/// <summary>
/// Stand-in for the "Puzzle" scene: five silhouettes in a row with their shadows and names, five
/// pieces below them (2D colliders on the piece layer) and PuzzleManager with the picture sets of
/// the four stages; PuzzleConseguido brings the victory screen in (ClipsJuego). Names: Silueta1..5,
/// Sombra1..5, Nombre1..5, Pieza1..5, in ElementosPuzzle order.
/// </summary>
public static class Puzzle
{
    public const int CapaPiezas = 10;
    public static readonly float[] Precision = { 1.0f, 0.6f, 0.3f };

    public static readonly string[] Animales = { "León", "Perro", "Cerdo", "Gato", "Vaca", "Caballo", "Elefante" };
    public static readonly string[] Transporte = { "Avión", "Coche", "Barco", "Tren", "Autobús", "Bicicleta", "Helicóptero" };
    public static readonly string[] Frutas = { "Manzana", "Plátano", "Fresa", "Pera", "Uva", "Cereza", "Piña" };
    public static readonly string[] Formas = { "Círculo", "Cuadrado", "Triángulo", "Rectángulo", "Corazón", "Rombo", "Óvalo" };

    public static void Construir()
    {
        PartesJuego.Construir<SkipTutorial>(true);

        GameObject pmObjeto = Escena.Objeto("PuzzleManager");
        Animator anim = pmObjeto.Con<Animator>();
        anim.AddEvent("", 0.5f, "PlayWhoses");
        anim.AddEvent("PuzzleConseguido", 0f, "MostrarVentana", "PantallaVictoria");
        // The same clip calls Final eight seconds after the victory screen comes in at 0 s.
        anim.AddEvent("PuzzleConseguido", 8f, "Final");
        pmObjeto.Con<ClipsJuego>();
        PuzzleManager pm = pmObjeto.Con<PuzzleManager>();
        pm.nombreAnaliticas = "Puzzle";
        pm.AyudaPrecisionNivel = Precision;
        // 1 << 10 = 1024 selects only layer 10, which each Pieza is given in the loop below.
        pm._mascaraTiles = 1 << CapaPiezas;
        pm._blanco = Color.white;
        pm._negro = new Color(0, 0, 0);
        pm._nombreAnimales2 = Animales;
        // Imagenes makes one sprite per name at the same index, so each name list and its sprite
        // list line up one to one.
        pm._animales2 = Imagenes(Animales);
        pm._nombreTransporte = Transporte;
        pm._transporte = Imagenes(Transporte);
        pm._nombreFrutas = Frutas;
        pm._frutas = Imagenes(Frutas);
        pm._nombresFormas = Formas;
        pm._formas = Imagenes(Formas);

        pm.ElementosPuzzle = new ElementoPuzzle[5];
        for (int i = 0; i < 5; i++)
        {
            // For i = 0 to 4, x is -6, -3, 0, 3 and 6, and each piece and name shares its
            // silhouette's column.
            float x = -6 + 3 * i;
            GameObject silueta = Escena.Objeto("Silueta" + (i + 1), null, x, 1.5f);
            Escena.Dibujo(silueta, null, 1);
            // The shadow is a child of the silhouette, so its 0.1 offset is local to the
            // silhouette.
            GameObject sombra = Escena.Objeto("Sombra" + (i + 1), silueta.transform, 0.1f, -0.1f);
            Escena.Dibujo(sombra, null, 0);
            GameObject pieza = Escena.Objeto("Pieza" + (i + 1), null, x, -3f);
            pieza.layer = CapaPiezas;
            Escena.Dibujo(pieza, null, 10);
            pieza.Con<CircleCollider2D>().radius = 0.7f;
            pieza.Con<ArrastreForma>();
            pm.ElementosPuzzle[i] = new ElementoPuzzle
            {
                Elemento = silueta,
                Puzzle = pieza,
                Sombra = sombra,
                Nombre = Escena.Traducido("Nombre" + (i + 1), null, "", x, 0f).gameObject,
            };
        }
        Escena.Dibujo(Escena.Objeto("Puzzle1Fijo", null, 0, 3.8f), null, 5);
    }

    private static Sprite[] Imagenes(string[] nombres)
    {
        Sprite[] s = new Sprite[nombres.Length];
        for (int i = 0; i < s.Length; i++) s[i] = Escena.Imagen(nombres[i], 150, 150);
        return s;
    }
}
