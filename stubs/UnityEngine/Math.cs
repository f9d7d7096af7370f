// Stand-in for Unity's value types and maths: Vector2, Vector3, Color, Rect, LayerMask, Mathf,
// Random and ColorUtility.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1); } }

        public static Color operator *(Color x, Color y) { return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }

        public static Color LerpUnclamped(Color x, Color y, float t)
        {
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        /// <summary>
        /// With no values this throws, as LINQ's Max does on an empty sequence; Unity's Mathf.Max
        /// returns 0 then.
        /// </summary>
        public static int Max(params int[] values) { return values.Max(); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        static System.Random random;

        static System.Random Source { get { return random ?? (random = new System.Random()); } }

        /// <summary>
        /// For the same seed, System.Random gives other numbers than Unity's generator, so seeded
        /// sequences differ from the player's.
        /// </summary>
        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>0 to 1, both included.</summary>
        public static float value { get { return Source.Next(0, 1000001) / 1000000f; } }

        /// <summary>The top is left out.</summary>
        public static int Range(int min, int max) { return max <= min ? min : Source.Next(min, max); }

        /// <summary>The top is kept.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }

    public static class ColorUtility
    {
        static int Byte(float f) { return (int)Math.Round(Math.Clamp(f, 0, 1) * 255); }

        public static string ToHtmlStringRGB(Color c) { return string.Format("{0:X2}{1:X2}{2:X2}", Byte(c.r), Byte(c.g), Byte(c.b)); }
    }
}
