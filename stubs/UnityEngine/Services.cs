// Stand-in for the Unity engine's services: Time, Input (set by the host each frame), Screen,
// Application, Debug, PlayerPrefs (kept in a file), Resources (files under Resources/ beside the
// build), RemoteSettings (answers the defaults), AsyncOperation, the enums and the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale = 1f;
        public static float timeSinceLevelLoad { get; internal set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float real)
        {
            realtimeSinceStartup += real;
            deltaTime = real * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = time = timeSinceLevelLoad = realtimeSinceStartup = 0;
            timeScale = 1f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        private static bool s_held, s_wasHeld, s_down, s_up, s_escape, s_escapeNow;

        public static Vector3 mousePosition;
        public static bool simulateMouseWithTouches = true;
        /// <summary>
        /// Always an empty array in this stub. Unity instead returns the touches that are active
        /// this frame.
        /// </summary>
        public static Touch[] touches { get { return new Touch[0]; } }

        /// <summary>The host's pointer for the next frames: where it is and whether the button is held.</summary>
        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            mousePosition = screenPosition;
            s_held = held;
        }

        /// <summary>The host's Escape key, seen down on the next frame.</summary>
        public static void PressEscape() { s_escape = true; }

        /// <summary>
        /// Only button 0 is modelled here, so buttons 1 and 2 always answer false. Unity reports
        /// the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
        /// <summary>
        /// Only Escape can read as pressed in this stub. Unity answers for every key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && s_escapeNow; }

        internal static void BeginFrame()
        {
            s_down = s_held && !s_wasHeld;
            s_up = !s_held && s_wasHeld;
            s_escapeNow = s_escape;
            s_escape = false;
        }

        internal static void EndFrame()
        {
            s_wasHeld = s_held;
            s_escapeNow = false;
        }

        internal static void Reset()
        {
            s_held = s_wasHeld = s_down = s_up = s_escape = s_escapeNow = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed 1280 by 720 fields here. In Unity they are read-only properties that
        /// report the actual window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public enum SystemLanguage
    {
        Chinese, Danish, English, Finnish, French, German, Italian, Korean, Norwegian, Portuguese,
        Russian, Spanish, Swedish, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub. Unity reports the platform the player is running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "es": return SystemLanguage.Spanish;
                    case "it": return SystemLanguage.Italian;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "fi": return SystemLanguage.Finnish;
                    case "pt": return SystemLanguage.Portuguese;
                    case "sv": return SystemLanguage.Swedish;
                    case "ru": return SystemLanguage.Russian;
                    case "nb": case "nn": case "no": return SystemLanguage.Norwegian;
                    case "da": return SystemLanguage.Danish;
                    case "ko": return SystemLanguage.Korean;
                    case "zh": return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Only prints the link here. Unity opens it in the browser or in the app that handles it.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("[url] " + url); }

        /// <summary>
        /// Unity ends the player here, but this stub only prints and sets Engine.QuitRequested.
        /// </summary>
        public static void Quit()
        {
            Engine.Print("[salir]");
            Engine.QuitRequested = true;
        }

        [Obsolete("Use SceneManager")]
        public static string loadedLevelName { get { return Engine.ActiveSceneName; } }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here. Unity returns true in development builds and in the Editor.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Engine.Print("[log] " + message); }
    }

    public static class RemoteSettings
    {
        public static int GetInt(string key, int defaultValue) { return defaultValue; }
        public static bool GetBool(string key, bool defaultValue) { return defaultValue; }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> s_values;
        private static string s_path;

        /// <summary>The file the values are kept in; set by the host (or a test) before the game reads any.</summary>
        public static string FilePath
        {
            get { return s_path; }
            set { s_path = value; s_values = null; }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values == null)
                    s_values = s_path != null && File.Exists(s_path)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(s_path))
                        : new Dictionary<string, JsonElement>();
                return s_values;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file here. Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            if (s_path != null) File.WriteAllText(s_path, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : 0;
        }

        public static string GetString(string key)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : "";
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(byte[] bytes) { _bytes = bytes; }

        public byte[] bytes { get { return _bytes; } }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string baseDir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in new[] { ".xml", ".txt", ".bytes", ".json" })
            {
                string f = Path.Combine(baseDir, path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingAsync = new AsyncOperation { sceneName = sceneName };
            return Engine.pendingAsync;
        }

        internal static void Reset() { sceneLoaded = null; }

        internal static void RaiseSceneLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(scene, LoadSceneMode.Single); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    // Pruebas.cs opens this namespace and uses nothing from it.
    public enum ShadowCastingMode { Off, On }
}
