// Stand-in for the Unity engine (a host program, not rebuilt): the value types and maths helpers
// the game's scripts call.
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
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    /// <summary>
    /// Keeps the Euler angles it is given; this stand-in does no quaternion maths.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles { get; set; }

        public static Quaternion identity { get { return new Quaternion(); } }

        /// <summary>
        /// Compares the stored Euler angles exactly, unlike Unity, whose == treats rotations as
        /// equal when their dot product is within a small tolerance of 1. Here, 0 and 360 degrees
        /// about one axis count as different.
        /// </summary>
        public static bool operator ==(Quaternion a, Quaternion b)
        {
            return a.eulerAngles.x == b.eulerAngles.x && a.eulerAngles.y == b.eulerAngles.y && a.eulerAngles.z == b.eulerAngles.z;
        }

        public static bool operator !=(Quaternion a, Quaternion b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Quaternion && this == (Quaternion)other;
        }

        public override int GetHashCode()
        {
            return eulerAngles.GetHashCode();
        }
    }

    public struct Bounds
    {
    }

    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static float Pow(float f, float p)
        {
            return (float)System.Math.Pow(f, p);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
