/*
 * An asset holding a variant's name, its image and its counting image.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "variante", menuName = "DradeTixTools/Variante", order = 6)]
public class VarianteSO : ScriptableObject
{
    public string Nombre;
    public Sprite Imagen;
    public Sprite ImagenContar;
}
