// Stand-in for the Unity engine: vectors, rotation and the maths that the game's scripts use.
// Written from the game's calls; it is not the engine.
using System;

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

        public static Vector2 up => new Vector2(0, 1);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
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

        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 way = target - current;
            float distance = Mathf.Sqrt(way.x * way.x + way.y * way.y + way.z * way.z);
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return current + way * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    /// <summary>
    /// deltaTime is fixed at 0.02 here, unlike Unity, where it is the duration of the last frame.
    /// </summary>
    public static class Time
    {
        // A physics step, and a frame that runs one.
        public static float deltaTime => 0.02f;
    }
}
