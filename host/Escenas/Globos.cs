using UnityEngine;

/// <summary>Stand-in for the "Globos" scene.</summary>
public static class Globos
{
    public static void Construir()
    {
    }
}
