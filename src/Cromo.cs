using UnityEngine;

public class Cromo : MonoBehaviour
{
    public string nombre; // nombre del cromo (para referencias)
    Transform _cromo;
    Transform _cromoVacio;

    GameManager _gm;

    // Start is called before the first frame update
    void Start()
    {
        _cromo = transform.Find("Cromo");
        _cromoVacio = transform.Find("CromoVacio");
        _gm = GameManager.Instance;
        if (_gm)
        {
            _gm.ObtenerCromo(nombre, out int estrellasNecesarias, out bool regaloValorar, out int totalPaginas);
            if (!regaloValorar)
                _cromoVacio.Find("CantidadDesbloqueo").GetComponent<EasyFontTextMesh>().Text = estrellasNecesarias.ToString();
            ComprobarEstrellas(estrellasNecesarias, regaloValorar);
        }
    }
    void ComprobarEstrellas(int estrellasNecesarias, bool regaloValorar)
    {
        // Cards with regaloValorar ignore stars and unlock by rating or Premium; the others by
        // star count alone.
        bool visible = (!regaloValorar && _gm.Estrellas >= estrellasNecesarias) || (regaloValorar && (_gm.Valorado || _gm.Premium));
        // Si acaba de visualizar el cromo lo guardo a true
        if (visible && !DatosJuego.GetCromo(nombre))
            DatosJuego.SetCromo(nombre, true);
        _cromo.gameObject.active = visible;
        _cromoVacio.gameObject.active = !visible;
    }
}
