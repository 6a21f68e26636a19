using UnityEngine;

/// <summary>Stand-in for the "creditos" scene.</summary>
public static class Creditos
{
    public static void Construir()
    {
    }
}
