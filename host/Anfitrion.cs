/*
 * Turns typed commands into engine actions. Iniciar must run first: it resets the engine, points
 * PlayerPrefs at the given data file, registers the scenes and loads "Carga". Ejecutar then takes
 * one line at a time, echoes it and dispatches it. Taps and drags resolve their targets through
 * Punto, which takes either an object name (looked up by Buscar) or a world x y pair. The main
 * camera turns that into a screen point for Input, with an Engine.Frame after each mouse change,
 * so the scene sees the press, every move and the release on separate frames. Ver, Describir and
 * Datos print the scene and the saved game data as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The host: plays the engine's part. It registers the scene stand-ins, starts the loading screen and
/// turns typed commands into frames, taps, drags and printed views of the scene.
/// </summary>
public static class Anfitrion
{
    public const string PrimeraEscena = "Carga";

    public static void Iniciar(string archivoDatos)
    {
        // The engine is reset before anything else, so the data file and the scene registrations
        // apply to a fresh engine. The scenes are registered before the first load names one of
        // them.
        Engine.Reset();
        PlayerPrefs.FilePath = archivoDatos;
        Escenas.Registrar();
        Engine.LoadFirstScene(PrimeraEscena);
    }

    /// <summary>Runs one command; false when the host should stop.</summary>
    public static bool Ejecutar(string linea)
    {
        // The line is split only on spaces, with empty entries dropped, so runs of spaces make no
        // empty words; a tab does not separate words.
        string[] p = linea.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with '#' are skipped without an echo, and
        // true keeps the host running.
        if (p.Length == 0 || p[0].StartsWith("#")) return true;
        Engine.Print("> " + linea.Trim());
        try
        {
            switch (p[0])
            {
                case "esperar":
                    // Without a number, "esperar" waits 1 second. Numbers use the invariant
                    // culture, so "0.5" is read but "0,5" is not.
                    Engine.Wait(p.Length > 1 ? Numero(p[1]) : 1f);
                    break;
                case "tocar":
                    {
                        int usados;
                        // A tap presses and releases at the same screen point on two frames. When
                        // Punto returns null it has already printed the reason, and no input is
                        // sent.
                        Vector3? punto = Punto(p, 1, out usados);
                        if (punto == null) break;
                        Input.SetMouse(punto.Value, true);
                        Engine.Frame();
                        Input.SetMouse(punto.Value, false);
                        Engine.Frame();
                        break;
                    }
                case "arrastrar":
                    {
                        int usados1, usados2;
                        Vector3? desde = Punto(p, 1, out usados1);
                        // The second point is read right after the words the first one used. For
                        // "arrastrar Pelota 3 2 1", desde takes one word, hasta takes "3 2", so
                        // resto is 4 and the drag lasts 1 second.
                        Vector3? hasta = Punto(p, 1 + usados1, out usados2);
                        if (desde == null || hasta == null) break;
                        int resto = 1 + usados1 + usados2;
                        float segundos = p.Length > resto ? Numero(p[resto]) : 0.5f;
                        Arrastrar(desde.Value, hasta.Value, segundos);
                        break;
                    }
                case "escape":
                    Input.PressEscape();
                    Engine.Frame();
                    break;
                case "ver":
                    Ver(p.Length > 1 ? p[1] : null);
                    break;
                case "datos":
                    Datos();
                    break;
                case "salir":
                    return false;
                default:
                    Engine.Print("? orden desconocida: " + p[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // Any exception from a command is printed as "? message" and the host keeps going,
            // such as a FormatException from Numero or a bad "#N" suffix.
            Engine.Print("? " + e.Message);
        }
        // Even after a command succeeds, the host stops once the game has asked to quit.
        return !Engine.QuitRequested;
    }

    private static float Numero(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    private static bool EsNumero(string s)
    {
        float f;
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
    }

    /// <summary>Finds an active object by name, "NOMBRE#N" picking the N-th of that name.</summary>
    public static GameObject Buscar(string nombre)
    {
        int n = 1;
        int almohadilla = nombre.LastIndexOf('#');
        // With almohadilla > 0, a '#' at the very start stays part of the name. "Boton#2" looks
        // for the second active "Boton".
        if (almohadilla > 0)
        {
            n = int.Parse(nombre.Substring(almohadilla + 1));
            nombre = nombre.Substring(0, almohadilla);
        }
        // Matches are taken in Engine.Objects order. An N larger than the number of matches gives
        // null. With N of 0 or less, Skip skips nothing, so the first match is returned.
        return Engine.Objects.Where(o => o.name == nombre && o.activeInHierarchy).Skip(n - 1).FirstOrDefault();
    }

    // A screen point from "NOMBRE" or "X Y" (a world point) at p[i]; usados tells how many words it took.
    private static Vector3? Punto(string[] p, int i, out int usados)
    {
        usados = 0;
        if (p.Length <= i) { Engine.Print("? falta el punto"); return null; }
        Camera cam = Camera.main;
        if (cam == null) { Engine.Print("? la escena no tiene cámara"); return null; }
        Vector3 mundo;
        // Both words must parse as numbers to be taken as x y, with z set to 0. "3 Boton" is
        // looked up as an object named "3".
        if (p.Length > i + 1 && EsNumero(p[i]) && EsNumero(p[i + 1]))
        {
            mundo = new Vector3(Numero(p[i]), Numero(p[i + 1]), 0);
            usados = 2;
        }
        else
        {
            GameObject go = Buscar(p[i]);
            if (go == null) { Engine.Print("? no hay ningún objeto activo llamado " + p[i]); return null; }
            mundo = go.transform.position;
            usados = 1;
        }
        return cam.WorldToScreenPoint(mundo);
    }

    public static void Arrastrar(Vector3 desde, Vector3 hasta, float segundos)
    {
        Input.SetMouse(desde, true);
        Engine.Frame();
        // The steps cover the drag time at the engine's frame time, with at least one step. With a
        // frame time of 0.02, 0.5 s gives 25 steps, and 27 frames in all counting the press and
        // release frames.
        int pasos = Math.Max(1, Mathf.CeilToInt(segundos / Engine.FrameTime));
        for (int i = 1; i <= pasos; i++)
        {
            // Since i runs up to pasos, the last move lands exactly on hasta before the release.
            Input.SetMouse(desde + (hasta - desde) * (i / (float)pasos), true);
            Engine.Frame();
        }
        Input.SetMouse(hasta, false);
        Engine.Frame();
    }

    private static void Ver(string nombre)
    {
        Engine.Print("escena: " + Engine.ActiveSceneName);
        IEnumerable<GameObject> objetos;
        if (nombre == null) objetos = Engine.Objects.Where(o => o.activeInHierarchy);
        else
        {
            GameObject go = Buscar(nombre);
            if (go == null) { Engine.Print("? no hay ningún objeto activo llamado " + nombre); return; }
            // A named object prints itself and the objects below it; without a name, every active
            // object in the scene is listed.
            objetos = go.GetComponentsInChildren<Transform>().Select(t => t.gameObject);
        }
        foreach (GameObject go in objetos) Engine.Print(Describir(go));
    }

    public static string Describir(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("  ").Append(go.name).Append(' ').Append(go.transform.position);
        // The checks form an else-if chain, so each component adds at most one tag, and the first
        // matching kind wins.
        foreach (Component c in go.GetComponents<Component>())
        {
            EasyFontTextMesh texto = c as EasyFontTextMesh;
            SpriteRenderer sr = c as SpriteRenderer;
            Animator an = c as Animator;
            AudioSource au = c as AudioSource;
            // Newlines are escaped so that each object stays on one printed line.
            if (texto != null && texto.enabled) sb.Append(" texto=\"").Append(texto.Text.Replace("\n", "\\n")).Append('"');
            else if (sr != null && sr.enabled) sb.Append(" imagen=").Append(sr.sprite != null ? sr.sprite.name : "(ninguna)");
            else if (c is Renderer && !(c is SpriteRenderer) && ((Renderer)c).enabled) sb.Append(" visible");
            else if (an != null && (an.parameters.Count > 0 || an.state != ""))
                sb.Append(" animador[").Append(an.state).Append(an.parameters.Count > 0 ? " " : "")
                  .Append(string.Join(" ", an.parameters.Select(k => k.Key + "=" + k.Value))).Append(']');
            else if (au != null && au.isPlaying) sb.Append(" suena=").Append(au.clip != null ? au.clip.name : "(nada)");
        }
        return sb.ToString();
    }

    private static void Datos()
    {
        // Jugado is printed as six 0/1 flags, for indices 0 to 5.
        Engine.Print("datos: Edad=" + DatosJuego.Edad + " Nivel=" + DatosJuego.Nivel + " Idioma=" + DatosJuego.Idioma
            + " Sonido=" + DatosJuego.Sonido + " Cinematica=" + DatosJuego.Cinematica + " Estrellas=" + DatosJuego.Estrellas
            + " Premium=" + DatosJuego.Premium + " Valorado=" + DatosJuego.Valorado
            + " NuevoJuegoPendiente=" + DatosJuego.IndicarNuevoJuegoPendiente
            + " Jugado=" + string.Join(",", Enumerable.Range(0, 6).Select(i => DatosJuego.GetJugado(i) ? "1" : "0")));
    }
}
