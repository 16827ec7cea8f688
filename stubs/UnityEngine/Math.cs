// Stand-in for Unity's math types: Vector2, Vector3, Quaternion, Mathf, Color, Random.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override bool Equals(object o) { return o is Vector2 && x.Equals(((Vector2)o).x) && y.Equals(((Vector2)o).y); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }

        public float this[int i]
        {
            get { return i == 0 ? x : i == 1 ? y : i == 2 ? z : throw new IndexOutOfRangeException("Invalid Vector3 index!"); }
            set { if (i == 0) x = value; else if (i == 1) y = value; else if (i == 2) z = value; else throw new IndexOutOfRangeException("Invalid Vector3 index!"); }
        }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && x.Equals(((Vector3)o).x) && y.Equals(((Vector3)o).y) && z.Equals(((Vector3)o).z); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        // Spherical interpolation of the directions; the length is interpolated linearly.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float la = a.magnitude, lb = b.magnitude;
            if (la < 1e-6f || lb < 1e-6f) return Lerp(a, b, t);
            Vector3 da = a / la, db = b / lb;
            float dot = Mathf.Clamp(Dot(da, db), -1f, 1f), theta = (float)Math.Acos(dot);
            if (theta < 1e-4f) return Lerp(a, b, t);
            Vector3 dir;
            if (Math.PI - theta < 1e-4)
            {
                Vector3 axis = Cross(da, Mathf.Abs(da.x) < 0.9f ? right : up).normalized;
                dir = Quaternion.AngleAxis(theta * t * Mathf.Rad2Deg, axis) * da;
            }
            else
            {
                float s = (float)Math.Sin(theta);
                dir = da * ((float)Math.Sin((1 - t) * theta) / s) + db * ((float)Math.Sin(t * theta) / s);
            }
            return dir.normalized * (la + (lb - la) * t);
        }
    }

    /// <summary>
    /// This Quaternion defines no == or Equals of its own, unlike Unity's, which counts two
    /// rotations as equal when their dot product is close to 1.
    /// </summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        // Unity's convention: rotate about z, then x, then y (degrees).
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }
        public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis = axis.normalized;
            double h = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(h);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f) return identity;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2 * (y * z - x * w), m02 = 2 * (x * z + y * w), m22 = 1 - 2 * (x * x + y * y);
                double m10 = 2 * (x * y + z * w), m11 = 1 - 2 * (x * x + z * z), m20 = 2 * (x * z - y * w), m00 = 1 - 2 * (y * y + z * z);
                double ex = Math.Atan2(-m12, Math.Sqrt(m02 * m02 + m22 * m22)), ey, ez;
                if (Math.Abs(m12) < 0.999999) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
                else { ey = Math.Atan2(-m20, m00); ez = 0; }
                return new Vector3(Deg360(ex), Deg360(ey), Deg360(ez));
            }
        }
        /// <summary>
        /// Near-whole degrees are snapped here: 89.99997 is within 1e-4 of 90 and becomes 90, and
        /// -0.00001 becomes 359.99999, which is above 359.9999 and so gives 0. Unity returns the
        /// unrounded angles.
        /// </summary>
        static float Deg360(double rad)
        {
            double d = rad * 180.0 / Math.PI % 360.0;
            if (d < 0) d += 360.0;
            if (d > 359.9999) d = 0;
            if (Math.Abs(d - Math.Round(d)) < 1e-4) d = Math.Round(d);
            return (float)d;
        }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w); }
    }

    /// <summary>
    /// Much of Unity's Mathf is absent here, such as Round, Floor, Pow, Approximately and the Min
    /// and Max overloads for many values.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Infinity = float.PositiveInfinity;
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int v) { return Math.Abs(v); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static bool operator ==(Color x, Color y) { return Math.Abs(x.r - y.r) + Math.Abs(x.g - y.g) + Math.Abs(x.b - y.b) + Math.Abs(x.a - y.a) < 1e-5f; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color && r.Equals(((Color)o).r) && g.Equals(((Color)o).g) && b.Equals(((Color)o).b) && a.Equals(((Color)o).a); }
        public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    // Seedable with InitState; a fixed start seed keeps runs on the virtual clock repeatable.
    public static class Random
    {
        /// <summary>
        /// Numbers come from System.Random, not Unity's generator, so a given seed yields a
        /// different sequence than it does in Unity.
        /// </summary>
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float value { get { return (float)rng.NextDouble(); } }
        /// <summary>
        /// Unity's float Range includes max. Here value comes from NextDouble, which is below 1
        /// before it is cast to float.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    }
}
