using UnityEngine;

/// <summary>
/// Localises the EasyFontTextMesh text using the current language. It also sets the font and the
/// size for that language, scaled from the size the mesh had at Start.
/// </summary>
public class Localizator : MonoBehaviour
{
    #region VARIABLES
    float _fontsizeAsia = 0;
    int _definitionfontsizeAsia = 0;

    float _fontsizeRuso = 0;

    float _fontsizeCorea = 0;

    float _fontsizeNormal = 0;
    int _definitionfontsizeNormal = 0;
    public SizeByLanguage[] SizesByLanguage;

    Font _fuenteInicial;

    string _textoInicial = string.Empty;
    EasyFontTextMesh _eftm;
    GameManager _gm;

    /// <summary>
    /// Propiedad que si es verdad, al activarse, lanzará el encargado de localizarise él solo
    /// una vez activado el objeto.
    /// </summary>
    public bool LocalizeOnEnable = true;

    #endregion VARIABLES

    #region MÉTODOS PROPIOS Y UNITY

    private void Start()
    {
        _eftm = GetComponent<EasyFontTextMesh>();

        _fontsizeNormal = _eftm.Size;
        _definitionfontsizeNormal = _eftm.FontSize;

        // Language scales relative to the inspector size: Chinese 1.5x, Korean 1.2x, Russian
        // 1.15x.
        _fontsizeAsia = _eftm.Size * 1.5f;
        _fontsizeCorea = _eftm.Size * 1.2f;
        

       _fontsizeRuso = _eftm.Size * 1.15f;

       

      

        _definitionfontsizeAsia = _eftm.FontSize * 2;

        if (LocalizeOnEnable)
            Localizar();
    }

    /// <summary>
    /// OnEnable can run before Start. In that case _eftm is still null and Localizar does nothing
    /// until Start calls it.
    /// </summary>
    void OnEnable()
    {
        if (LocalizeOnEnable)
            Localizar();
    }

    /// <summary>
    /// Metodo para inicializar las variables de este objeto si estas no se encuentran creadas
    /// </summary>
    void _inicializar()
    {
        if (_gm == null)
            _gm = GameManager.Instance;

        if (_fuenteInicial == null && _eftm != null)
            _fuenteInicial = _eftm.FontType;
    }
    /// <summary>
    /// Procesa el texto de la cadena contenedora de cadenas y lo traduce al idioma preestablecido, ya
    /// sea en la cadena configurado en el inspector o en la cadena procesada
    /// </summary>
    /// <param name="cadena">Texto a localizar opcional, si no es llamado vacío es el mismo en el que tenga configurado el easy text mesh</param>
    public void Localizar(string cadena = "")
    {
        _inicializar();

        if (_eftm != null && _gm != null)
        {
            // The first text seen is kept as the key, so the text can be localised again after a
            // language change even though the mesh now shows translated text.
            if (cadena == string.Empty)
            {
                if (_textoInicial == string.Empty)
                {
                    //si el textoInicial está vacío es que esto es la primera vez que localizamos el texto por lo que hemos de ceder el texto que tiene el componente a localizar
                    _textoInicial = _eftm.Text;
                }

                cadena = _textoInicial; //si no se ha pasado texto el texto es igual al inicial
            }
            else
            {
                _textoInicial = cadena;
            }



            bool entreComillas = false;
            // A key wrapped in double quotes is looked up without the quotes, and the quotes are
            // put back around the translation.
            if (cadena != null && cadena.Length >= 2 && cadena.Substring(0, 1) == "\"" && cadena.Substring(cadena.Length - 1, 1) == "\"")
            {
                cadena = cadena.Substring(1, cadena.Length - 2);
                entreComillas = true;
            }

            string texto = _gm.Localizar(cadena);

            if (entreComillas)
                texto = "\"" + texto + "\"";

            _eftm.Text = texto; //que el texto sea el de la cadena localizada en el idioma que se tiene configurado

            //miramos si tenemos designado un size distinto para el idioma que se ha designado

            float fontSize = 0f;
            // A per-language size in the inspector takes priority over the scale factors. A size
            // of 0 means none is set.
            if (SizesByLanguage != null)
            {
                foreach (var size in SizesByLanguage)
                {
                    if (size.Language == _gm.ObtenerIdioma())
                    {
                        fontSize = size.Size;
                        break;
                    }
                }
            }
            //si el idioma no tiene un size espcecifico, entonces se comprueba el idioma y se escala el font size dependiendo del tamaño de la fuente del idioma actual
            if (fontSize == 0f)
            {
                if (_gm.ObtenerIdioma() == "cs" || _gm.ObtenerIdioma() == "ct")
                    fontSize = _fontsizeAsia;
                else if (_gm.ObtenerIdioma() == "ru")
                    fontSize = _fontsizeRuso;
                else if (_gm.ObtenerIdioma() == "ko")
                    fontSize = _fontsizeCorea;
                else
                    fontSize = _fontsizeNormal;
            }
            _eftm.Size = fontSize;

            //ajustamos la calidad de la fuente a lso idiomas que hayan
            Font _font = _gm.ObtenerFuente();

            if (_font != null)
            {
                _eftm.FontType = _font;

                // When a language font is active, every font except "ruso" gets the Asian
                // definition size, which is twice the original.
                if (_font.name != "ruso") //la fuente rusa no se escala bien a este nivel
                    _eftm.FontSize = _definitionfontsizeAsia;
            }
            else if (_fuenteInicial != null)
            {
                _eftm.FontType = _fuenteInicial;

                _eftm.FontSize = _definitionfontsizeNormal;
            }

            _eftm.RefreshMeshEditor();
        }
    }
    #endregion MÉTODOS PROPIOS Y UNITY
}
