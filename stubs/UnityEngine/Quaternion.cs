// Stand-in for the Unity engine: UnityEngine.Quaternion, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Quaternion
    {
        public static Quaternion identity { get; set; }

        public static Quaternion Euler(Vector3 euler)
        {
            return default(Quaternion);
        }
    }
}
