// Stand-in for Unity's runtime services (not the real engine): time, levels, preferences,
// resources, logging, screen, attributes and small enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            unscaledTime += step;
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public static class Application
    {
        /// <summary>
        /// This stub always reports isEditor as false and isPlaying as true, unlike Unity, where
        /// both follow how the player is actually running.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int levelCount => Engine.levelCount;
        public static int loadedLevel => Engine.loadedLevel;
        public static string loadedLevelName => Engine.LevelName(Engine.loadedLevel);

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.levelCount)
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
            else
                Engine.pendingLevel = index;
        }

        public static void LoadLevel(string name)
        {
            int index = Engine.LevelIndex(name);
            if (index < 0)
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            else
                Engine.pendingLevel = index;
        }

        public static void Quit() => Engine.quitRequested = true;
    }

    /// <summary>Kept in memory; Save writes them to PLAYERPREFS_FILE (else PlayerPrefs.txt), read back on first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        /// <summary>
        /// Preferences are kept in a tab-separated text file here, unlike Unity, which keeps them
        /// in a platform-specific store.
        /// </summary>
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string f && f.Length > 0 ? f : "PlayerPrefs.txt";

        internal static void Reload() => values = null;

        static Dictionary<string, object> Values {
            get {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath)) {
                        var parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        string key = Unescape(parts[1]), text = Unescape(parts[2]);
                        values[key] = parts[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                            : parts[0] == "f" ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                if (s[i] == '\\' && i + 1 < s.Length) {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                } else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t" +
                Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
    }

    /// <summary>A path gives the prefab the host registered for it (Engine.AddResource), built once; the art is
    /// missing, so any other path gives a blank placeholder object named after it.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();

        internal static void Reset()
        {
            loaded.Clear();
            builders.Clear();
        }

        public static Object Load(string path)
        {
            // A path with no registered builder gives a new placeholder object in this stub,
            // unlike Unity, which returns null for a missing resource.
            if (!loaded.TryGetValue(path, out var asset))
                using (Engine.Assets())
                    loaded[path] = asset = builders.TryGetValue(path, out var build) ? build()
                        : new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            return asset;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;

        static void Print(string kind, object message)
        {
            string line = kind + message;
            Engine.log.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) => Print("", message);
        public static void LogWarning(object message) => Print("Warning: ", message);
        /// <summary>
        /// The context object is ignored here; Unity uses it to point at that object in the editor.
        /// </summary>
        public static void LogWarning(object message, Object context) => Print("Warning: ", message);
        public static void LogError(object message) => Print("Error: ", message);
        public static void LogException(Exception exception) => Print("Exception: ", exception);
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1024 by 768 and dpi at 0, unlike Unity, which reports the real
        /// display.
        /// </summary>
        public static int width => 1024;
        public static int height => 768;
        public static float dpi => 0;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are discarded in this stub; Unity keeps them in the attribute's min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
