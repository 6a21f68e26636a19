/*
 * Describes and loads the XML table of translated strings. ContenedorCadenas is the root
 * ColCadenas element, holding a Cadenas list of Cadena elements, each with one attribute per
 * language code. Load reads the text asset at the Resources path XML/cadenas and deserializes it
 * with XmlSerializer into memory.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class Cadena
{
    #region VARIABLES

    [XmlAttribute("es")]
    public string CadenaES;

    [XmlAttribute("en")]
    public string CadenaEN;

    [XmlAttribute("it")]
    public string CadenaIT;

    [XmlAttribute("fr")]
    public string CadenaFR;

    [XmlAttribute("de")]
    public string CadenaDE;

    [XmlAttribute("pt")]
    public string CadenaPT;

    [XmlAttribute("sv")]
    public string CadenaSV;

    [XmlAttribute("no")]
    public string CadenaNO;

    [XmlAttribute("ru")]
    public string CadenaRU;

    [XmlAttribute("fi")]
    public string CadenaFI;

    [XmlAttribute("da")]
    public string CadenaDA;

    [XmlAttribute("cs")]
    public string CadenaCS;

    /// <summary>
    /// The codes cs and ct hold the simplified and traditional Chinese texts, matching the values
    /// DatosJuego.Idioma produces.
    /// </summary>
    [XmlAttribute("ct")]
    public string CadenaCT;

    [XmlAttribute("ko")]
    public string CadenaKO;

    #endregion VARIABLES
}

[XmlRoot("ColCadenas")]
public class ContenedorCadenas
{
    #region VARIABLES

    /// <summary>
    /// Array de cadenas determinadas por la clase Cadena
    /// </summary>
    [XmlArray("Cadenas")]
    [XmlArrayItem("Cadena")]
    public List<Cadena> Cadenas = new List<Cadena>();

    #endregion VARIABLES

    #region MÉTODOS

    /// <summary>
    /// Metodo de carga del contenedor para tenerlo en memoria
    /// </summary>
    public static ContenedorCadenas Load()
    {
        TextAsset _xmlCadenas = Resources.Load("XML/cadenas") as TextAsset;
        if (_xmlCadenas != null)
        {
            Stream stream = new MemoryStream(_xmlCadenas.bytes); //XMLStream

            XmlSerializer serializer = new XmlSerializer(typeof(ContenedorCadenas));
            using (stream)
                return serializer.Deserialize(stream) as ContenedorCadenas;
        }

        // Returns null when the asset is missing; the as casts also give null if the asset is not
        // a TextAsset, so callers must check the result.
        return null;
    }

    #endregion MÉTODOS
}
