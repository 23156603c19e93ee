// Stand-in for Unity's math types (Vector3, Vector2Int, Quaternion, Mathf, Random) and
// Unity.Mathematics.quaternion: only what src calls. Rotation is kept but not modelled.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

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

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 offset = target - current;
            float distance = (float)Math.Sqrt(offset.x * offset.x + offset.y * offset.y + offset.z * offset.z);
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            float part = maxDistanceDelta / distance;
            return new Vector3(current.x + offset.x * part, current.y + offset.y * part, current.z + offset.z * part);
        }
    }

    public struct Vector2Int : IEquatable<Vector2Int>
    {
        public int x, y;

        public Vector2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(Vector2Int other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object other)
        {
            return other is Vector2Int v && Equals(v);
        }

        public override int GetHashCode()
        {
            return x * 397 ^ y;
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = euler };
        }
    }

    public static class Mathf
    {
        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }
}

namespace Unity.Mathematics
{
#pragma warning disable CS8981 // Unity's own lower-case name
    public struct quaternion
    {
        public static quaternion identity => new quaternion();

        public static implicit operator UnityEngine.Quaternion(quaternion q)
        {
            // Any quaternion converts to the identity rotation here, while Unity.Mathematics
            // converts the rotation it actually holds.
            return UnityEngine.Quaternion.identity;
        }
    }
}
