// Stand-in for the Unity 4 engine (UnityEngine.dll): value types, time, random numbers, logging, player
// prefs, application, and the audio/particle/render components, which keep their values and do nothing else.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        /// <summary>
        /// Does not clamp t, so values outside 0 to 1 extrapolate, whereas Unity's Vector3.Lerp
        /// clamps t to 0 to 1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// Uses the default float formatting, while Unity prints each component with one decimal,
        /// as in (1.0, 2.0, 3.0).
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Keeps the given Euler angles as they are, unlike Unity's Quaternion, which holds x, y, z
        /// and w components.
        /// </summary>
        public Vector3 eulerAngles;
        internal Quaternion(Vector3 euler) { eulerAngles = euler; }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion(new Vector3(x, y, z)); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
        /// <summary>
        /// Does not clamp t, unlike Unity's Color.Lerp, which clamps it to 0 to 1.
        /// </summary>
        public static Color Lerp(Color x, Color y, float t)
        {
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
    }

    public struct Mathf
    {
        public const float PI = 3.14159274F;
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
    }

    public sealed class Random
    {
        static System.Random rng = new System.Random();
        public static int seed { set { rng = new System.Random(value); } }
        /// <summary>Integer range: max exclusive.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>Float range: both ends inclusive.</summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        /// <summary>
        /// NextDouble never reaches 1, whereas Unity's Random.value can return 1.0.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public class Time
    {
        internal static double now, realtime;
        internal static float delta;
        static float scale = 1;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return delta; } }
        public static float realtimeSinceStartup { get { return (float)realtime; } }
        public static float timeScale { get { return scale; } set { scale = value; } }
    }

    public class Debug
    {
        /// <summary>Where the log goes; the host points it at standard error.</summary>
        public static TextWriter output = Console.Error;
        public static int errorCount;
        public static void Log(object message) { output.WriteLine(message); }
        public static void LogWarning(object message) { output.WriteLine("Warning: " + message); }
        public static void LogError(object message) { errorCount++; output.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { errorCount++; output.WriteLine("Exception: " + e); }
    }

    /// <summary>Kept in a file in Application.persistentDataPath, one key and value a line.</summary>
    public class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                string file = FilePath();
                if (file != null && File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        static string FilePath()
        {
            return Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        }

        static void Save()
        {
            string file = FilePath();
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(file, lines);
        }

        /// <summary>Forgets the cached values, so that they are read again from persistentDataPath.</summary>
        public static void Reload() { values = null; }
        public static int GetInt(string key, int defaultValue) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
        public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Each set rewrites the whole file at once, while Unity holds changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
    }

    public class Application
    {
        public static string streamingAssetsPath;
        public static string persistentDataPath;
        public static void LoadLevel(int index) { Engine.RequestLevel(index); }
        public static void Quit() { Engine.quitRequested = true; }
    }

    public class Resources
    {
        /// <summary>
        /// Unloads nothing and returns a fresh operation, unlike Unity, which frees unreferenced
        /// assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class YieldInstruction { }
    public class AsyncOperation : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        /// <summary>
        /// Only checks for a clip: nothing plays and isPlaying stays true, whereas in Unity it
        /// turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
    }

    public class AudioClip : Object
    {
        /// <summary>A blank clip: no length.</summary>
        public float length { get { return 0; } }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object { public int renderQueue; }
    public class ParticleSystem : Component { }
    public class Renderer : Component { public Material[] materials = { new Material() }; }
    public class ParticleRenderer : Renderer { }
    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }
}
