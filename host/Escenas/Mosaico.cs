using UnityEngine;

/// <summary>Stand-in for the "Mosaico" scene.</summary>
public static class Mosaico
{
    public static void Construir()
    {
    }
}
