// Stand-in for the Unity engine's native side: calling MonoBehaviour messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Finds and calls the messages (Awake, Start, Update, ...) and SendMessage receivers of MonoBehaviours,
    // whatever their access modifier.
    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

        // The parameterless method of that name declared nearest to the actual type (so an override or a
        // method hiding the base one is the one called, and only once).
        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((type, name), out found))
                {
                    return found;
                }
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Declared))
                {
                    if (method.Name == name && method.GetParameters().Length == 0 && !method.IsGenericMethodDefinition)
                    {
                        found = method;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            lock (s_Cache)
            {
                s_Cache[(type, name)] = found;
            }
            return found;
        }

        // For SendMessage: at the nearest level declaring the name, a one-parameter method when there is an
        // argument (else a parameterless one), a parameterless one when there is none.
        internal static MethodInfo FindReceiver(Type type, string name, bool hasArgument)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo none = null;
                MethodInfo one = null;
                foreach (MethodInfo method in t.GetMethods(Declared))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = method.GetParameters().Length;
                    if (count == 0 && none == null)
                    {
                        none = method;
                    }
                    else if (count == 1 && one == null)
                    {
                        one = method;
                    }
                }
                MethodInfo chosen = hasArgument ? (one ?? none) : (none ?? one);
                if (chosen != null)
                {
                    return chosen;
                }
            }
            return null;
        }

        // Sends a message; a Start that returns IEnumerator runs as a coroutine, as in Unity.
        internal static void Send(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = Find(behaviour.GetType(), name);
            if (method == null)
            {
                return;
            }
            object result = Invoke(behaviour, method, null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && name == "Start")
            {
                behaviour.StartCoroutine(routine);
            }
        }

        // Calls the method; an exception is logged, as Unity logs it, and does not stop the frame.
        internal static object Invoke(MonoBehaviour behaviour, MethodInfo method, object[] arguments)
        {
            try
            {
                return method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception e)
            {
                Engine.LogException(e, behaviour.GetType().Name + "." + method.Name);
                return null;
            }
        }
    }
}
