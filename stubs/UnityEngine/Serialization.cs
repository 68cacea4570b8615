// Stand-in for the Unity engine's native side: which component fields Unity serializes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Public or [SerializeField]; not static, readonly, const or [NonSerialized]: what Instantiate copies and
    // the scene and prefab descriptions bind.
    internal static class Serialization
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }

        // The serialized fields of the type and its base types (base types' private ones included).
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out fields))
                {
                    return fields;
                }
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    if (IsSerialized(field))
                    {
                        list.Add(field);
                    }
                }
            }
            fields = list.ToArray();
            lock (s_Fields)
            {
                s_Fields[type] = fields;
            }
            return fields;
        }

        // GameObject or a Component type: what a description binds and what Instantiate re-points.
        internal static bool IsObjectReference(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        }

        // The element type of T[] or List<T>, else null.
        internal static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }
    }
}
