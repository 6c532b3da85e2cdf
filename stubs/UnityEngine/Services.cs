// Stand-in for the Unity engine: time, input, saved preferences, resources, scene loads, the
// application and the inspector attributes. The host presses and releases keys and sets the
// mouse position; it reads the scene asked for and whether the application was asked to quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal const float fixedDeltaTime = 0.02f;

        /// <summary>The frame's length, or the fixed step inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { E, Q, R, Mouse0 }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, int> pressedFor = new Dictionary<string, int>();
        static readonly Dictionary<string, int> releasedFor = new Dictionary<string, int>();

        /// <summary>Settable by the host, in screen pixels.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host side: presses a key by name ("a", "space", "e"; "mouse 0" for the left
        /// button). GetKeyDown is true in the next frame only.</summary>
        public static void Press(string key)
        {
            if (held.Add(key))
            {
                pressedFor[key] = Engine.frame + 1;
            }
        }

        public static void Release(string key)
        {
            if (held.Remove(key))
            {
                releasedFor[key] = Engine.frame + 1;
            }
        }

        internal static void Reset()
        {
            held.Clear();
            pressedFor.Clear();
            releasedFor.Clear();
            mousePosition = Vector3.zero;
        }

        static string Name(KeyCode key) => key == KeyCode.Mouse0 ? "mouse 0" : key.ToString().ToLowerInvariant();
        static bool In(Dictionary<string, int> frames, string key) => frames.TryGetValue(key, out int f) && f == Engine.frame;

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => In(pressedFor, name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
        public static bool GetMouseButton(int button) => GetKey("mouse " + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown("mouse " + button);
        public static bool GetMouseButtonUp(int button) => In(releasedFor, "mouse " + button);
    }

    /// <summary>Typed values by key, written by Save to a file that a later run reads.</summary>
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values => values ??= Load();

        static Dictionary<string, object> Load()
        {
            Dictionary<string, object> loaded = new Dictionary<string, object>();
            foreach (string[] p in File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 3)) : new string[0][])
            {
                loaded[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                    : p[0] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            }
            return loaded;
        }

        /// <summary>The engine's test state: empty, and no file read.</summary>
        internal static void Reset() => values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();

        public static void Save() => File.WriteAllLines(path, Values.Select(p =>
            (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Host side: what Load finds under the path.</summary>
        public static void Register(string path, Object asset) => registered[path] = asset;

        public static T Load<T>(string path) where T : Object =>
            registered.TryGetValue(path, out Object asset) ? asset as T ?? (asset as GameObject)?.GetComponent<T>() : null;
    }

    public static class Application
    {
        /// <summary>Read by the host.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            quitRequested = true;
            PlayerPrefs.Save();
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Read by the host: the name or build index last asked for.</summary>
        public static object requestedScene { get; internal set; }

        /// <summary>There are no scene assets: the current scene's objects end at the end of the
        /// frame, and the host builds what the next one holds.</summary>
        public static void LoadScene(string sceneName) => Request(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Request(sceneBuildIndex);

        static void Request(object scene)
        {
            requestedScene = scene;
            Engine.unloadScene = true;
        }
    }
}
