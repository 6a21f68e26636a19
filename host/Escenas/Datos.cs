/*
 * Holds the game's fixed content as plain arrays, and turns it into the objects the scenes use.
 * The categories, their variants and puzzles become CategoriaSO and VarianteSO with images from
 * Escena.Imagen. The colour names become ColorJuego entries paired with their RGB values. Cromos
 * lists the album cards; the highest PaginasAPasar, here 1, sets the album size in Coleccion: 2 *
 * (1 + 1) + 1 = 5 sheets.
 */
using UnityEngine;

/// <summary>
/// The game data that the scenes hold, in its plainest working form. Every name is a key of the
/// string table (src/Resources/XML/cadenas.xml).
/// </summary>
public static class Datos
{
    /// <summary>
    /// Each row holds one category's four variants, in the same order as Categorias.
    /// </summary>
    public static readonly string[][] Variantes =
    {
        new[] { "León", "Perro", "Cerdo", "Gato" },
        new[] { "Avión", "Coche", "Barco", "Tren" },
        new[] { "Manzana", "Plátano", "Fresa", "Pera" },
    };

    public static readonly string[] Categorias = { "Animales", "Transportes", "Frutas" };

    public static readonly string[] Puzles =
    {
        "Sol", "Luna", "Estrella", "Árbol", "Flor", "Casa", "Nube", "Montaña", "Río", "Mar", "Playa", "Bosque",
    };

    public static readonly string[] Colores = { "Rojo", "Azul", "Verde", "Amarillo", "Naranja", "Morado" };

    /// <summary>
    /// These values pair by index with Colores; ColoresJuego walks Colores' length, so both arrays
    /// must stay six long.
    /// </summary>
    private static readonly Color[] s_colores =
    {
        new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0.5f, 0), new Color(0.5f, 0, 0.5f),
    };

    /// <summary>The album's cards: name, stars that unlock it, whether rating unlocks it, and its page.</summary>
    public static readonly CromoColeccion[] Cromos =
    {
        new CromoColeccion { Nombre = "Cromo1", Estrellas = 5, PaginasAPasar = 0 },
        new CromoColeccion { Nombre = "Cromo2", Estrellas = 15, PaginasAPasar = 0 },
        new CromoColeccion { Nombre = "Cromo3", Estrellas = 30, PaginasAPasar = 1 },
        new CromoColeccion { Nombre = "Cromo4", Estrellas = 50, PaginasAPasar = 1 },
        new CromoColeccion { Nombre = "CromoValorar", Valorar = true, PaginasAPasar = 0 },
    };

    public static VarianteSO Variante(string nombre, int lado = 400)
    {
        // The main image is lado pixels square (400 by default). The counting image is always 100
        // by 100 and is named with "Contar" appended.
        return new VarianteSO { name = nombre, Nombre = nombre, Imagen = Escena.Imagen(nombre, lado, lado), ImagenContar = Escena.Imagen(nombre + "Contar", 100, 100) };
    }

    public static CategoriaSO Categoria(string nombre, string[] variantes)
    {
        CategoriaSO c = new CategoriaSO { name = nombre, NombreCategoria = nombre, Variantes = new VarianteSO[variantes.Length] };
        for (int i = 0; i < variantes.Length; i++) c.Variantes[i] = Variante(variantes[i]);
        return c;
    }

    public static ColorJuego[] ColoresJuego()
    {
        ColorJuego[] c = new ColorJuego[Colores.Length];
        for (int i = 0; i < c.Length; i++) c[i] = new ColorJuego { Nombre = Colores[i], Color = s_colores[i] };
        return c;
    }
}
