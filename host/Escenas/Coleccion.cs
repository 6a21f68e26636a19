using System.Linq;
using UnityEngine;

/// <summary>
/// Stand-in for the "Coleccion" scene: the album of cards. The camera is a perspective one, so
/// InputManager and the BotonFicha buttons (3D colliders) take the 3D path. The album's sheets are
/// the closed cover and then, for each spread, the back of one paper (left page, x &lt; 0) and the
/// front of the next (right page, x &gt; 0): an odd number (D7 in scenes.md). Each card of
/// Datos.Cromos lies on the spread its PaginasAPasar names; the rating card's empty slot holds the
/// rate button. Every BotonFicha has a sphere collider, as BotonFicha.Visible expects; Album turns
/// off only box colliders, and a sheet stays active under the ones above it, so the Puzzle and
/// Memory cards lie on the last back sheet, which nothing covers. The manager's intro clip delivers
/// the stars; the rating window waits above the screen.
/// </summary>
public static class Coleccion
{
    public static void Construir()
    {
        Escena.Camara(false);
        Escena.Entrada();

        GameObject gestor = Escena.Objeto("ColeccionablesManager");
        ColeccionablesManager manager = gestor.Con<ColeccionablesManager>();
        manager._mascaraBotones = 1 << Escena.CapaBotones;
        Escena.Animador(gestor).AddEvent("", 0.5f, "EntregarEstrellas");

        Album album = Escena.Objeto("Album").Con<Album>();
        manager._album = album;
        album._hojas = new Transform[2 * (Datos.Cromos.Max(c => c.PaginasAPasar) + 1) + 1];
        for (int i = 0; i < album._hojas.Length; i++)
        {
            album._hojas[i] = Escena.Objeto("Hoja" + i).transform;
            Escena.Dibujo(Escena.Objeto("Papel", album._hojas[i], i % 2 == 1 ? -4.5f : 4.5f), i == 0 ? "Portada" : "Pagina");
        }
        Escena.Traducido("Titulo", album._hojas[0], "Mi álbum", 4.5f, 2);

        // A spread's cards alternate between its left and right pages, side by side from the spine.
        int[] enHoja = new int[album._hojas.Length];
        int[] enPliego = new int[album._hojas.Length];
        foreach (CromoColeccion c in Datos.Cromos)
        {
            int hoja = 2 * c.PaginasAPasar + 1 + enPliego[c.PaginasAPasar]++ % 2;
            float x = (2.5f + 3.5f * enHoja[hoja]++) * (hoja % 2 == 1 ? -1 : 1);
            GameObject cromo = Escena.Objeto(c.Nombre, album._hojas[hoja], x, 1);
            cromo.Con<Cromo>().nombre = c.Nombre;
            Escena.Dibujo(Escena.Objeto("Cromo", cromo.transform), c.Nombre, 1);
            GameObject vacio = Escena.Objeto("CromoVacio", cromo.transform);
            Escena.Dibujo(vacio, "CromoVacio", 1);
            if (c.Valorar) Ficha("BotonValorar", vacio.transform, 0, -1.2f, "Valorar");
            else Escena.Texto("CantidadDesbloqueo", vacio.transform, "0", 0, -0.8f);
        }
        Transform ultima = album._hojas[album._hojas.Length - 2];
        Ficha("FichaPuzzle", ultima, -2.5f, -3, "Puzzle")._spriteTema = Escena.Imagen("PuzzleBuddy", 600, 600);
        Ficha("FichaMemory", ultima, -6, -3, "Memory")._spriteTema = Escena.Imagen("DorsoMemory", 200, 200);

        manager._botonAdelante = Oculto(Ficha("BotonAdelante", null, 9, -4.6f, "FichaAdelante"));
        manager._botonAtras = Oculto(Ficha("BotonAtras", null, -9, -4.6f, "FichaAtras"));
        Ficha("BotonSalir", null, -9, 4.6f, "Atras");

        GameObject marco = Escena.Objeto("MarcoEstrellas", null, 8, 4.6f);
        Escena.Texto("Texto", marco.transform, "0");
        Escena.Dibujo(marco, "MarcoEstrellas");
        ContadorEstrellas contador = marco.Con<ContadorEstrellas>();
        contador.Celebracion = Particulas("Celebracion", marco.transform);
        for (int i = 0; i < 5; i++)
        {
            GameObject estrella = Escena.Objeto("EstrellaEntregada", marco.transform);
            Escena.Dibujo(estrella, "Estrella").enabled = false;
            estrella.Con<EstrellaEntregada>().ParticulasLlegada = Particulas("ParticulasLlegada", estrella.transform);
        }

        GameObject ventana = Escena.Objeto("VentanaValorar", null, 0, 12);
        Escena.Traducido("TextoValorar", ventana.transform, "¿Te gusta el juego?\n¡Valóralo en la tienda!", 0, 1);
        Ficha("BotonConfirmarValoracion", ventana.transform, -1.5f, -1, "ConfirmarValoracion");
        Ficha("BotonAtrasValorar", ventana.transform, 1.5f, -1, "AtrasValorar");
    }

    // A BotonFicha on the GUI layer with a sphere collider.
    private static BotonFicha Ficha(string nombre, Transform padre, float x, float y, string entrada)
    {
        GameObject go = Escena.Objeto(nombre, padre, x, y);
        go.layer = Escena.CapaBotones;
        go.Con<SphereCollider>();
        Escena.Dibujo(go, nombre);
        BotonFicha boton = go.Con<BotonFicha>();
        boton.Entrada = entrada;
        return boton;
    }

    // Page buttons start hidden: transparent and not taken, until the album's first turn ends.
    private static BotonFicha Oculto(BotonFicha boton)
    {
        boton.GetComponent<SphereCollider>().enabled = false;
        boton.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        return boton;
    }

    private static ParticleSystem Particulas(string nombre, Transform padre)
    {
        GameObject go = Escena.Objeto(nombre, padre);
        go.Con<MeshRenderer>();
        return go.Con<ParticleSystem>();
    }
}
