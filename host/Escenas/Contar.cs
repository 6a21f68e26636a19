using UnityEngine;

/// <summary>Stand-in for the "Contar" scene.</summary>
public static class Contar
{
    public static void Construir()
    {
    }
}
