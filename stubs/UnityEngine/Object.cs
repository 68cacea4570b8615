// Stand-in for the Unity engine: UnityEngine.Object, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return default(T);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return default(T);
        }

        public static void Destroy(Object obj)
        {
        }

        public static void Destroy(Object obj, float t)
        {
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }
    }
}
