// Stand-in for the Unity engine: UnityEngine.Resources, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Resources
    {
        public static Object Load(string path)
        {
            return default(Object);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return default(Object);
        }

        public static T Load<T>(string path) where T : Object
        {
            return default(T);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return default(T[]);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return default(AsyncOperation);
        }
    }
}
