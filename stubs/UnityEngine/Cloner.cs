// Stand-in for the Unity engine's native side: Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // A GameObject is copied with its children and components (new instances, so field initializers run);
    // serialized fields are copied, and references to objects inside the copied hierarchy are re-pointed to
    // their copies.
    internal static class Cloner
    {
        private const int MaxDepth = 10;

        internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            Component sourceComponent = original as Component;
            if (source == null && sourceComponent != null)
            {
                source = sourceComponent.m_GameObject;
            }
            if (source == null)
            {
                Object asset = original.CloneAsset();
                asset.m_Name = original.m_Name + "(Clone)";
                return asset;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source, null, map, pairs);
            copy.m_Name = source.m_Name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.m_Transform.m_LocalPosition = placed ? position : source.m_Transform.position;
            copy.m_Transform.m_LocalEulerAngles = placed ? rotation.ToEulerAngles() : source.m_Transform.eulerAngles;
            Engine.s_Roots.Add(copy);
            Engine.ActivateTree(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.m_Name, false, false);
            go.m_ActiveSelf = source.m_ActiveSelf;
            Transform from = source.m_Transform;
            RectTransform to = go.m_Transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalScale = from.m_LocalScale;
            to.m_LocalEulerAngles = from.m_LocalEulerAngles;
            to.m_SizeDelta = ((RectTransform)from).m_SizeDelta;
            if (parent != null)
            {
                to.m_Parent = parent.m_Transform;
                parent.m_Transform.m_Children.Add(to);
            }
            map[source] = go;
            map[from] = to;
            foreach (Component component in source.m_Components)
            {
                if (component is Transform || component.m_Destroyed)
                {
                    continue;
                }
                Component created = Engine.CreateComponent(go, component.GetType());
                if (created == null)
                {
                    continue;
                }
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    ((Behaviour)created).m_Enabled = behaviour.m_Enabled;
                }
                map[component] = created;
                pairs.Add(new KeyValuePair<Component, Component>(component, created));
            }
            foreach (Transform child in from.m_Children)
            {
                CopyTree(child.m_GameObject, go, map, pairs);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in Serialization.Fields(source.GetType()))
            {
                object value;
                if (TryCopy(field.GetValue(source), field.FieldType, map, 0, out value))
                {
                    field.SetValue(target, value);
                }
            }
        }

        // What Unity serializes: primitives, strings, enums, structs, Object references, arrays and lists of
        // those, and [Serializable] classes. Delegates, UnityEvent listeners and other classes are not copied
        // (the copy keeps what its own initializers gave).
        private static bool IsCopied(Type type)
        {
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            Type element = Serialization.ElementType(type);
            if (element != null)
            {
                return Serialization.ElementType(element) == null && IsCopied(element);
            }
            // Fields of these types are skipped in this stub, unlike Unity, which copies a
            // UnityEvent's persistent listeners (those set in the Inspector) to the instance.
            if (typeof(Delegate).IsAssignableFrom(type) || typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                return false;
            }
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool TryCopy(object value, Type type, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = null;
            if (!IsCopied(type))
            {
                return false;
            }
            if (value == null || type.IsValueType || value is string)
            {
                copy = value;
                return true;
            }
            Object reference = value as Object;
            if (reference != null)
            {
                object mapped;
                copy = map.TryGetValue(reference, out mapped) ? mapped : reference;
                return true;
            }
            if (depth >= MaxDepth)
            {
                return true;
            }
            Type element = Serialization.ElementType(type);
            if (element != null)
            {
                IList items = (IList)value;
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object item;
                    TryCopy(items[i], element, map, depth + 1, out item);
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                copy = list;
                return true;
            }
            Type actual = value.GetType();
            object instance;
            try
            {
                instance = Activator.CreateInstance(actual, true);
            }
            catch (MissingMethodException)
            {
                instance = RuntimeHelpers.GetUninitializedObject(actual);
            }
            foreach (FieldInfo field in Serialization.Fields(actual))
            {
                object fieldCopy;
                if (TryCopy(field.GetValue(value), field.FieldType, map, depth + 1, out fieldCopy))
                {
                    field.SetValue(instance, fieldCopy);
                }
            }
            copy = instance;
            return true;
        }
    }
}
