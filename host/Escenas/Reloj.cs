using UnityEngine;

/// <summary>Stand-in for the "reloj" scene.</summary>
public static class Reloj
{
    public static void Construir()
    {
    }
}
