using UnityEngine;

/// <summary>Stand-in for the "Memory" scene.</summary>
public static class Memory
{
    public static void Construir()
    {
    }
}
