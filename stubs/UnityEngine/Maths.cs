// stand-in for the Unity engine: vector and number maths, computed as Unity documents them
using System;

namespace UnityEngine
{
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

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        // moves at most maxDistanceDelta towards the target, never past it
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return current + (target - current) * (maxDistanceDelta / distance);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        // equal when less than 1e-5 apart
        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    public record struct Vector2Int(int x, int y);

    /// <summary>
    /// Record equality compares fields exactly, unlike Unity, whose == accepts a dot product near
    /// 1.
    /// </summary>
    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // turns euler.z degrees about z, then euler.x about x, then euler.y about y
        public static Quaternion Euler(Vector3 euler)
        {
            float half = MathF.PI / 360f;
            float cx = MathF.Cos(euler.x * half), sx = MathF.Sin(euler.x * half);
            float cy = MathF.Cos(euler.y * half), sy = MathF.Sin(euler.y * half);
            float cz = MathF.Cos(euler.z * half), sz = MathF.Sin(euler.z * half);
            return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz,
                cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
    }

    public static class Mathf
    {
        // a half rounds to the even number
        public static int RoundToInt(float f) => (int)MathF.Round(f);

        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        // equal but for float rounding
        public static bool Approximately(float a, float b) => MathF.Abs(a - b) < 1e-5f * MathF.Max(1f, MathF.Max(MathF.Abs(a), MathF.Abs(b)));
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // from min up to, not including, max
        public static int Range(int min, int max) => generator.Next(min, max);
    }
}
