// A plain stand-in for the Unity engine: plain values (vectors, colours, Mathf, Random), time, input,
// the cursor, PlayerPrefs, Application, Debug and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        /// <summary>
        /// Unity also gives zero below a length of about 1e-5; this stub does so only at exactly 0.
        /// </summary>
        public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;

        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            return Vector3.MoveTowards(current, target, maxDistanceDelta);
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 way = target - current;
            float distance = way.magnitude;
            // A zero distance with a negative step gives NaN here, where Unity returns the target.
            return distance <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / distance);
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    /// <summary>
    /// Keeps only the turn about z, the one axis a 2D game turns on.
    /// </summary>
    public struct Quaternion
    {
        internal float angle;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(Vector3 euler) => new Quaternion { angle = euler.z };
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color clear => new Color(0, 0, 0, 0);
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Log10(float f) => MathF.Log10(f);
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so maxInclusive itself is never returned here, unlike
            // Unity.
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    /// <summary>
    /// Every frame lasts 0.02 s of game time, scaled by timeScale.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode
    {
        Escape,
        Alpha1,
        R,
        G,
        Mouse0
    }

    /// <summary>
    /// A key that the host presses is down for the next frame only.
    /// </summary>
    public static class Input
    {
        internal static List<KeyCode> keys = new List<KeyCode>();

        public static void Press(KeyCode key) => keys.Add(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => keys.Contains(KeyCode.Mouse0 + button);
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit: the host ends after this frame.
        /// </summary>
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        /// <summary>
        /// Unity sends this to its own log, not to standard output.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Saved values are kept in PlayerPrefs.txt in the current folder, one key=value a line.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, int> unsaved = new Dictionary<string, int>();

        private static Dictionary<string, int> Saved()
        {
            return File.Exists(FileName)
                ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => unsaved.TryGetValue(key, out int value) || Saved().TryGetValue(key, out value) ? value : 0;

        public static void SetInt(string key, int value) => unsaved[key] = value;

        public static void Save()
        {
            Dictionary<string, int> all = Saved();
            foreach (KeyValuePair<string, int> pair in unsaved)
            {
                all[pair.Key] = pair.Value;
            }
            File.WriteAllLines(FileName, all.Select(p => p.Key + "=" + p.Value));
            unsaved.Clear();
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }
}
