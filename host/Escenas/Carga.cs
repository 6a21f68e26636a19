using UnityEngine;

/// <summary>
/// Stand-in for the loading screen (the first scene): LoadCompany with its spinner, which the Load
/// component turns. The splash's clip calls CargaRetardada after three seconds and "company" comes in.
/// </summary>
public static class Carga
{
    public static void Construir()
    {
        Escena.Camara(true);
        GameObject pantalla = Escena.Objeto("LoadCompany");
        LoadCompany carga = pantalla.Con<LoadCompany>();
        GameObject rueda = Escena.Objeto("Loading", pantalla.transform, 0, -3);
        Escena.Dibujo(rueda, "loading");
        rueda.Con<Load>();
        carga._loading = rueda;
        Escena.Animador(pantalla).AddEvent("", 3f, "CargaRetardada");
    }
}
