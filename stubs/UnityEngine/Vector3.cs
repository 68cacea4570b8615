// Stand-in for the Unity engine: UnityEngine.Vector3, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;

        public float y;

        public float z;

        public Vector3(float x, float y)
        {
        }

        public Vector3(float x, float y, float z)
        {
        }

        public static Vector3 zero { get; set; }

        public static Vector3 one { get; set; }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return default(Vector3);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return default(Vector3);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return default(Vector3);
        }

        public static bool operator ==(Vector3 lhs, Vector3 rhs)
        {
            return default(bool);
        }

        public static bool operator !=(Vector3 lhs, Vector3 rhs)
        {
            return default(bool);
        }
    }
}
