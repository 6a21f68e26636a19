using UnityEngine;

/// <summary>
/// What the scene stand-ins build with: objects, placeholder art (blank, with a name and a size),
/// cameras, texts and buttons. Layers: 9 is the GUI layer that BotonGenerico puts its buttons on.
/// </summary>
public static class Escena
{
    public const int CapaBotones = 9;

    public static GameObject Objeto(string nombre, Transform padre = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(nombre);
        if (padre != null) go.transform.SetParent(padre);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Con<T>(this GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    /// <summary>An object kept out of the scene, for Instantiate to copy.</summary>
    public static GameObject Prefab(string nombre) { return Engine.MakePrefab(new GameObject(nombre)); }

    public static Sprite Imagen(string nombre, int ancho = 100, int alto = 100)
    {
        Texture2D t = new Texture2D(ancho, alto) { name = nombre };
        return Sprite.Create(t, new Rect(0, 0, ancho, alto), new Vector2(0.5f, 0.5f), 100);
    }

    public static AudioClip Clip(string nombre, float segundos = 1f) { return new AudioClip(nombre, segundos); }

    public static AudioSource Fuente(GameObject go, string clip, float segundos = 1f)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        a.clip = Clip(clip, segundos);
        return a;
    }

    public static SpriteRenderer Dibujo(GameObject go, string imagen, int orden = 0)
    {
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = imagen != null ? Imagen(imagen) : null;
        sr.sortingOrder = orden;
        return sr;
    }

    public static Camera Camara(bool ortografica, float x = 0, float y = 0, float tamano = 5f)
    {
        GameObject go = Objeto("Main Camera", null, x, y, -10);
        go.tag = "MainCamera";
        Camera c = go.AddComponent<Camera>();
        c.orthographic = ortografica;
        c.orthographicSize = tamano;
        return c;
    }

    public static InputManager Entrada(int mascara = 1 << CapaBotones)
    {
        InputManager im = Objeto("InputManager").Con<InputManager>();
        im._mascaraBotones = mascara;
        return im;
    }

    public static EasyFontTextMesh Texto(string nombre, Transform padre, string texto, float x = 0, float y = 0)
    {
        GameObject go = Objeto(nombre, padre, x, y);
        go.AddComponent<MeshRenderer>();
        EasyFontTextMesh t = go.AddComponent<EasyFontTextMesh>();
        t.Text = texto;
        return t;
    }

    /// <summary>A text translated through the string table: Localizator keeps the key in the text.</summary>
    public static Localizator Traducido(string nombre, Transform padre, string clave, float x = 0, float y = 0)
    {
        EasyFontTextMesh t = Texto(nombre, padre, clave, x, y);
        return t.gameObject.AddComponent<Localizator>();
    }

    /// <summary>A button on the GUI layer with a 2D circle collider (orthographic scenes).</summary>
    public static T Boton<T>(string nombre, Transform padre, float x, float y, float radio = 0.5f) where T : BotonGenerico, new()
    {
        GameObject go = Objeto(nombre, padre, x, y);
        go.layer = CapaBotones;
        go.AddComponent<CircleCollider2D>().radius = radio;
        go.AddComponent<SpriteRenderer>().sprite = Imagen(nombre);
        return go.AddComponent<T>();
    }

    /// <summary>A button on the GUI layer with a 3D box collider (perspective scenes and 3D ray casts).</summary>
    public static T Boton3D<T>(string nombre, Transform padre, float x, float y, float z = 0, float lado = 1f) where T : BotonGenerico, new()
    {
        GameObject go = Objeto(nombre, padre, x, y, z);
        go.layer = CapaBotones;
        go.AddComponent<BoxCollider>().size = new Vector3(lado, lado, lado);
        go.AddComponent<SpriteRenderer>().sprite = Imagen(nombre);
        return go.AddComponent<T>();
    }

    public static Animator Animador(GameObject go) { return go.GetComponent<Animator>() ?? go.AddComponent<Animator>(); }
}
