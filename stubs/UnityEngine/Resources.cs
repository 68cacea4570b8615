// Stand-in for the Unity engine: UnityEngine.Resources, as this project calls it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // A prefab is built from its description Application.dataPath + "/Resources/" + path + ".txt" (an asset:
    // not in the scene, no messages, kept across scene loads, built once per path). A GameObject asked for a
    // path without a description, and any art (Sprite, AudioClip, Texture2D, ...), is a blank placeholder
    // named after the path's last segment.
    public sealed class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = LoadPrefab(path);
                if (type == typeof(Object) || type == typeof(GameObject))
                {
                    return prefab;
                }
                return prefab.GetComponent(type);
            }
            return LoadArt(path, type);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Always gives an empty array here, unlike Unity, which returns every asset of that
            // type found under the path.
            return new T[0];
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            // Done at once and unloads nothing, unlike Unity, where the unloading runs
            // asynchronously and the operation completes later.
            operation.m_IsDone = true;
            return operation;
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }

        private static string LastSegment(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        private static GameObject LoadPrefab(string path)
        {
            Object cached;
            if (s_Cache.TryGetValue("GameObject:" + path, out cached))
            {
                return (GameObject)cached;
            }
            GameObject prefab = null;
            string file = Application.dataPath + "/Resources/" + path + ".txt";
            if (File.Exists(file))
            {
                List<GameObject> roots = Description.Build(Description.Parse(file), true, "prefab " + path);
                if (roots.Count > 1)
                {
                    Debug.Print("Resources.Load: " + file + " describes " + roots.Count + " root objects; the prefab is the first.");
                }
                if (roots.Count > 0)
                {
                    prefab = roots[0];
                }
            }
            if (prefab == null)
            {
                // A path with no description still gives a blank GameObject, and LoadArt likewise
                // always gives a placeholder, unlike Unity, where Resources.Load returns null for
                // an asset that does not exist.
                prefab = new GameObject(LastSegment(path), true, false);
            }
            s_Cache["GameObject:" + path] = prefab;
            return prefab;
        }

        private static Object LoadArt(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached))
            {
                return cached;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            Object art;
            try
            {
                art = (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                art = (Object)RuntimeHelpers.GetUninitializedObject(type);
            }
            art.m_Name = LastSegment(path);
            s_Cache[key] = art;
            return art;
        }
    }
}
