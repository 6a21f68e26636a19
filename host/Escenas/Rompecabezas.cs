using UnityEngine;

/// <summary>Stand-in for the "Rompecabezas" scene.</summary>
public static class Rompecabezas
{
    public static void Construir()
    {
    }
}
