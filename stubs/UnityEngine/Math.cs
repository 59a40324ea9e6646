// Stand-in for the Unity engine (not Unity itself): vectors, colours and the math helpers that the
// game's scripts call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        /// <summary>A critically damped spring toward target that reaches it in about smoothTime.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            // Unlike Unity's SmoothDamp, this version has no maxSpeed limit and no final check
            // that snaps to the target on an overshoot, so a large frame time can carry the result
            // past the target.
            float dt = Time.deltaTime;
            float omega = 2f / Math.Max(0.0001f, smoothTime), k = omega * dt;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            Vector3 offset = current - target;
            Vector3 pull = (currentVelocity + offset * omega) * dt;
            currentVelocity = (currentVelocity - pull * omega) * decay;
            return target + (offset + pull) * decay;
        }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        private readonly float r, g, b, a;
        private readonly string label;
        private Color(float r, float g, float b, string label) { this.r = r; this.g = g; this.b = b; a = 1f; this.label = label; }

        public static Color green { get { return new Color(0f, 1f, 0f, "green"); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, "grey"); } }
        public static Color red { get { return new Color(1f, 0f, 0f, "red"); } }
        /// <summary>
        /// Unity formats every Color as RGBA values; this stub returns its label, so Color.green
        /// prints "green".
        /// </summary>
        public override string ToString() { return label ?? string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
        public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive); }
        public static int Range(int minInclusive, int maxExclusive) { return source.Next(minInclusive, maxExclusive); }
    }
}
