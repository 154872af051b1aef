// Stand-in for the Unity engine, written for this project (not Unity's code): vectors, rotations,
// colours, Mathf, Random and LayerMask, with Unity's rules (approximate ==, exact MoveTowards landing).
using System;
using System.IO;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 to = target - current;
            float dist = to.magnitude;
            if (dist == 0 || (maxDistanceDelta >= 0 && dist <= maxDistanceDelta)) return target;
            return current + to / dist * maxDistanceDelta;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override bool Equals(object o) => o is Vector2 v && x == v.x && y == v.y;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        /// <summary>
        /// magnitude is internal in this stub, so game code cannot read it, unlike Unity, where
        /// Vector3.magnitude is public.
        /// </summary>
        internal float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 to = target - current;
            float dist = to.magnitude;
            if (dist == 0 || (maxDistanceDelta >= 0 && dist <= maxDistanceDelta)) return target;
            return current + to * (maxDistanceDelta / dist);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }

        N.Quaternion Num => new N.Quaternion(x, y, z, w);

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
            => new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new N.Vector3(axis.x, axis.y, axis.z)), angle * Mathf.Deg2Rad));

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            N.Vector3 f = N.Vector3.Normalize(new N.Vector3(forward.x, forward.y, forward.z));
            N.Vector3 r = N.Vector3.Cross(new N.Vector3(upwards.x, upwards.y, upwards.z), f);
            if (r.LengthSquared() < 1e-12f) return identity;
            r = N.Vector3.Normalize(r);
            N.Vector3 u = N.Vector3.Cross(f, r);
            N.Matrix4x4 m = new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
            return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
        }

        // Unity's order: z, then x, then y.
        internal static Quaternion Euler(Vector3 e)
            => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad));

        internal Vector3 ToEuler()
        {
            float ex = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f));
            float ey = MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
            float ez = MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
            return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
        }

        static float Degrees(float radians)
        {
            float d = radians * Mathf.Rad2Deg % 360f;
            return d < 0 ? d + 360f : d;
        }

        internal Quaternion Times(Quaternion b) => new Quaternion(Num * b.Num);
        internal Quaternion Inverse() => new Quaternion(N.Quaternion.Inverse(Num));

        internal Vector3 Rotate(Vector3 v)
        {
            N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), Num);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        /// <summary>
        /// Deg2Rad is internal in this stub, so only engine code can use it, unlike Unity, where
        /// Mathf.Deg2Rad is public.
        /// </summary>
        internal const float Deg2Rad = 0.0174532924f;

        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);

        public static float MoveTowards(float current, float target, float maxDelta)
            => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        /// <summary>
        /// The generator is seeded with 0, so every run repeats the same sequence of values, unlike
        /// Unity, which seeds Random differently at each start.
        /// </summary>
        internal static System.Random rng = new System.Random(0);

        // Both ends included, as in Unity.
        public static float Range(float minInclusive, float maxInclusive)
            => minInclusive + (maxInclusive - minInclusive) * rng.Next(0, (1 << 24) + 1) / (1 << 24);

        public static int Range(int minInclusive, int maxExclusive)
            => maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.magnitude <= 1) return v;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.magnitude <= 1) return v;
                }
            }
        }
    }

    public struct LayerMask
    {
        static string[] layers;

        // Reads the layers of ProjectSettings/TagManager.asset, which the build copies beside the assemblies.
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "TagManager.asset"));
                int start = Array.FindIndex(lines, l => l.Trim() == "layers:") + 1;
                layers = new string[32];
                for (int i = 0; i < 32; i++) layers[i] = lines[start + i].Trim().TrimStart('-').Trim();
            }
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layers, layerName);
        }
    }
}
