using UnityEngine;

/// <summary>Stand-in for the "Coleccion" scene.</summary>
public static class Coleccion
{
    public static void Construir()
    {
    }
}
