/*
 * Registers each scene name with the static Construir method that builds its objects, through
 * Engine.RegisterScene. The names are matched exactly as written, with their mixed casing.
 */
using UnityEngine;

/// <summary>One builder for each scene name that the game loads.</summary>
public static class Escenas
{
    public static void Registrar()
    {
        // The first scene's name comes from Anfitrion.PrimeraEscena rather than a literal, and
        // Carga builds it.
        Engine.RegisterScene(Anfitrion.PrimeraEscena, Carga.Construir);
        Engine.RegisterScene("company", Company.Construir);
        Engine.RegisterScene("Cinematica", Cinematica.Construir);
        Engine.RegisterScene("Menu", Menu.Construir);
        Engine.RegisterScene("creditos", Creditos.Construir);
        Engine.RegisterScene("Contar", Contar.Construir);
        Engine.RegisterScene("Globos", Globos.Construir);
        Engine.RegisterScene("reloj", Reloj.Construir);
        Engine.RegisterScene("Puzzle", Puzzle.Construir);
        Engine.RegisterScene("Rompecabezas", Rompecabezas.Construir);
        Engine.RegisterScene("Memory", Memory.Construir);
        Engine.RegisterScene("Mosaico", Mosaico.Construir);
        Engine.RegisterScene("Coleccion", Coleccion.Construir);
    }
}
