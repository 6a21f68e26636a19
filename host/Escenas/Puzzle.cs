using UnityEngine;

/// <summary>Stand-in for the "Puzzle" scene.</summary>
public static class Puzzle
{
    public static void Construir()
    {
    }
}
