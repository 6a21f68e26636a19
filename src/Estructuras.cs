/*
 * Serializable structs that group data edited in the Unity inspector. They cover categories and
 * variants (older struct forms of the ScriptableObject assets), per-language flags, fonts and
 * sizes, named colors, collectible cards, puzzle pieces and shapes, and the scene references for a
 * nest display. They hold fields only, with no behaviour.
 */
using UnityEngine;
using System;

// Versión legacy de CategoriaSO
[Serializable]
public struct Categoria
{
    public string NombreCategoria;
    public Variante[] Variantes;
}

// Versión legacy de VarianteSO
[Serializable]
public struct Variante
{
    public string Nombre;
    public Sprite Imagen;
    /// <summary>
    /// A second sprite kept alongside Imagen, matching the field of the same name on VarianteSO.
    /// </summary>
    public Sprite ImagenContar;
}


[Serializable]
public struct Bandera
{
    public string Idioma;
    public Sprite Boton;
}

[Serializable]
public struct ColorJuego
{
    public string Nombre;
    public Color Color;
}

[Serializable]
public struct CromoColeccion
{
    public string Nombre;
    public int Estrellas;
    public bool Valorar;
    public int PaginasAPasar;
}

[Serializable]
public struct ElementoPuzzle
{
    public GameObject Elemento;
    public GameObject Puzzle;
    public GameObject Sombra;
    public GameObject Nombre;
}

[System.Serializable]
public struct FuenteIdioma
{
    public string Idioma;
    public Font Fuente;
}

[System.Serializable]
public struct Nido
{
    /// <summary>
    /// Groups the text, sprite, animator and collider references of one nest so they can be
    /// assigned together in the inspector.
    /// </summary>
    public EasyFontTextMesh _textoOperacion;
    public EasyFontTextMesh _textoCantidad;
    public SpriteRenderer _fondoCantidad;
    public SpriteRenderer _muestraColor;
    public SpriteRenderer _madre;
    public Animator _feedbackPositivo;
    public Animator _feedbackNegativo;
    public Animator _botonComprobar;
    public SpriteRenderer _spriteDedo;
    public Collider2D _colliderNido;

    public EasyFontTextMesh _interrogacion;
}

[System.Serializable]
public struct Nidos
{
    public GameObject _objetoPadre;
    /// <summary>
    /// A single nest together with a parent object and parallel arrays of color sprites and color
    /// values.
    /// </summary>
    public Nido _nido;
    public Sprite[] VariantesColor;
    public Color[] Colores;

}

[Serializable]
public struct NotificacionCromo
{
    public string Nombre;
    public GameObject ObjetoCromo;
}

[Serializable]
public struct PuzzledeFormas
{
    public Sprite FormadePuzzle;
    public string NombredeForma;
}

[System.Serializable]
public struct SizeByLanguage
{
    public string Language;
    public float Size;
}
