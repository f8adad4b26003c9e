// Stand-in for the maths of the Unity engine (UnityEngine): Vector2, Vector3, Quaternion, Mathf, Color,
// Rect and Random, with only what the game's scripts and its start call. Not Unity's code.
namespace UnityEngine {

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)System.Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized {
            get {
                float m = magnitude;
                return m > 1e-5f ? this * (1 / m) : zero;
            }
        }
        public void Normalize() { this = normalized; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal) {
            return inDirection - inNormal * (2 * Dot(inNormal, inDirection));
        }

        // Turns the unit vector a towards the unit vector b by the fraction t of the angle between them.
        static Vector3 Turn(Vector3 a, Vector3 b, float t) {
            float dot = System.Math.Clamp(Dot(a, b), -1f, 1f);
            float angle = (float)System.Math.Acos(dot);
            Vector3 side = b - a * dot;
            if (side.sqrMagnitude < 1e-12f)
                side = dot > 0 ? zero : new Vector3(-a.y, a.x, 0);
            if (side.sqrMagnitude < 1e-12f)
                side = right;
            side = side.normalized;
            return a * (float)System.Math.Cos(angle * t) + side * (float)System.Math.Sin(angle * t);
        }

        /// <summary>
        /// Interpolates the direction along the arc and the length along a line; t is clamped to 0..1.
        /// </summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
            t = System.Math.Clamp(t, 0f, 1f);
            float la = a.magnitude, lb = b.magnitude;
            if (la < 1e-6f || lb < 1e-6f)
                return a * (1 - t) + b * t;
            return Turn(a * (1 / la), b * (1 / lb), t) * (la + (lb - la) * t);
        }

        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
            float lc = current.magnitude, lt = target.magnitude;
            float length = lc + System.Math.Clamp(lt - lc, -maxMagnitudeDelta, maxMagnitudeDelta);
            if (lc < 1e-6f || lt < 1e-6f)
                return current + (target - current).normalized * System.Math.Min(maxMagnitudeDelta, (target - current).magnitude);
            Vector3 a = current * (1 / lc), b = target * (1 / lt);
            float angle = (float)System.Math.Acos(System.Math.Clamp(Dot(a, b), -1f, 1f));
            return Turn(a, b, angle <= maxRadiansDelta ? 1 : maxRadiansDelta / angle) * length;
        }
    }

    public struct Quaternion {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            Vector3 n = axis.normalized;
            double half = angle * System.Math.PI / 360;
            float s = (float)System.Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)System.Math.Cos(half));
        }

        public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
            Vector3 a = from.normalized, b = to.normalized;
            float dot = a.x * b.x + a.y * b.y + a.z * b.z;
            if (dot < -0.999999f) {
                Vector3 side = new Vector3(-a.y, a.x, 0).sqrMagnitude > 1e-6f ? new Vector3(-a.y, a.x, 0) : Vector3.up;
                return AngleAxis(180, side);
            }
            Quaternion q = new Quaternion(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x, 1 + dot);
            float m = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            // v + 2w(u x v) + 2u x (u x v), with u the vector part of q
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 c = new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
            Vector3 cc = new Vector3(u.y * c.z - u.z * c.y, u.z * c.x - u.x * c.z, u.x * c.y - u.y * c.x);
            return v + c * (2 * q.w) + cc * 2;
        }
    }

    public static class Mathf {
        public static float Abs(float f) { return System.Math.Abs(f); }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
    }

    public struct Rect {
        /// <summary>
        /// The arguments are dropped here; Unity's Rect keeps them as its x, y, width and height.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    /// <summary>
    /// Seeded at start with a fixed seed, so that runs repeat.
    /// </summary>
    public static class Random {
        /// <summary>
        /// Unity seeds differently on each run unless InitState is called.
        /// </summary>
        static System.Random random = new System.Random(0);

        public static void InitState(int seed) { random = new System.Random(seed); }

        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        public static Vector2 insideUnitCircle {
            get {
                double angle = random.NextDouble() * 2 * System.Math.PI, r = System.Math.Sqrt(random.NextDouble());
                return new Vector2((float)(r * System.Math.Cos(angle)), (float)(r * System.Math.Sin(angle)));
            }
        }
    }
}
