using UnityEngine;

/// <summary>Stand-in for the "Menu" scene.</summary>
public static class Menu
{
    public static void Construir()
    {
    }
}
