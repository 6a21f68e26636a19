// Stand-in for the "Easy Font Text Mesh" asset: a text on an object. It keeps its text, size, font,
// colour and sorting so the host can print them; nothing is drawn.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string Text = "";
    public float Size = 1f;
    public int FontSize = 32;
    public Font FontType;
    public Color FontColorTop = Color.white;
    public int SortingLayerOrder;

    public void RefreshMeshEditor() { }
}
