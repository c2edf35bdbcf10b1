// Stand-in for Unity's value types and maths (Vector2, Vector3, Quaternion, Color, Rect, Mathf, Random, Time):
// only the members the game's scripts call, behaving as Unity documents them.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        // the unsigned angle between from and to, negative where their cross product points against axis
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            float denominator = from.magnitude * to.magnitude;
            if (denominator < 1e-15f) return 0;
            float angle = (float)(Math.Acos(Math.Clamp(Dot(from, to) / denominator, -1f, 1f)) * 180 / Math.PI);
            return Dot(Cross(from, to), axis) < 0 ? -angle : angle;
        }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    // z is the only axis the scripts turn about
    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
        /// <summary>
        /// Only z is used: x and y are ignored, so unlike Unity's Euler this gives a turn about the
        /// z axis alone.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double half = z * Math.PI / 360;
            return new Quaternion { z = (float)Math.Sin(half), w = (float)Math.Cos(half) };
        }
        public Vector3 eulerAngles
        {
            get
            {
                // x and y of the result are always 0, and z is brought into 0 to 360 as Unity
                // reports it; for example Euler(0, 0, -90) reads back as 270.
                double degrees = 2 * Math.Atan2(z, w) * 180 / Math.PI;
                degrees = ((degrees % 360) + 360) % 360;
                return new Vector3(0, 0, (float)degrees);
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"#{(int)Math.Round(r * 255):X2}{(int)Math.Round(g * 255):X2}{(int)Math.Round(b * 255):X2}{(int)Math.Round(a * 255):X2}";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static readonly float Epsilon = float.Epsilon;
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Abs(int a) => Math.Abs(a);
        public static float Abs(float a) => Math.Abs(a);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) { generator = new System.Random(seed); }
        // max excluded; where max is not above min, min is returned
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        // max included
        public static float Range(float min, float max) => min + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 of a second each frame, unlike Unity, which measures the time the last
        /// frame took.
        /// </summary>
        public static float deltaTime = 1f / 60;
    }
}
