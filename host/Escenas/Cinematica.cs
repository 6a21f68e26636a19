using UnityEngine;

/// <summary>Stand-in for the "Cinematica" scene.</summary>
public static class Cinematica
{
    public static void Construir()
    {
    }
}
