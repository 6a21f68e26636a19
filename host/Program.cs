using System;
using System.IO;

/// <summary>
/// Starts the game on the engine stand-in and reads commands, one a line, from standard input.
/// Options: --datos FILE (where the saved data lives; "partida.json" by default).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string datos = "partida.json";
        for (int i = 0; i < args.Length - 1; i++)
            if (args[i] == "--datos") datos = args[i + 1];

        Anfitrion.Iniciar(Path.GetFullPath(datos));
        string linea;
        while (!UnityEngine.Engine.QuitRequested && (linea = Console.ReadLine()) != null)
        {
            if (!Anfitrion.Ejecutar(linea)) break;
        }
        return 0;
    }
}
