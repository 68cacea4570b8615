// Stand-in for the Unity engine's native side: the plain scene and prefab descriptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // One object a line, two spaces of indent a level, "Name: Component Component", "-" for an object that
    // starts inactive, "#" comments; "Field=value" after a component is the scene's value of that serialized field
    // (text, number or bool, no blanks), "Field=null" leaves an object field unassigned. Builds the objects and binds
    // the components' other object fields.
    internal static class Description
    {
        // The description's components are level 0; placeholders made while binding a level-n component are
        // level n + 1, and are bound in turn while n + 1 is below this (so placeholders go three levels deep).
        private const int BindLevels = 3;

        private static readonly Dictionary<string, List<Type>> s_Types = new Dictionary<string, List<Type>>();

        private static int s_IndexedAssemblies = -1;

        private static bool s_ProjectLoaded;

        internal sealed class Node
        {
            public string Name;

            public bool Active = true;

            public List<string> Components = new List<string>();

            public List<Node> Children = new List<Node>();

            public string Where;
        }

        internal static List<Node> Parse(string path)
        {
            List<Node> roots = new List<Node>();
            List<KeyValuePair<int, Node>> open = new List<KeyValuePair<int, Node>>();
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string text = StripComment(lines[i].Replace("\t", "  "));
                if (text.Trim().Length == 0)
                {
                    continue;
                }
                int indent = text.Length - text.TrimStart(' ').Length;
                string body = text.Trim();
                Node node = new Node();
                node.Where = Path.GetFileName(path) + ":" + (i + 1);
                if (body.StartsWith("-", StringComparison.Ordinal))
                {
                    node.Active = false;
                    body = body.Substring(1).TrimStart();
                }
                int colon = body.IndexOf(':');
                if (colon >= 0)
                {
                    node.Name = body.Substring(0, colon).Trim();
                    node.Components.AddRange(body.Substring(colon + 1).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
                }
                else
                {
                    node.Name = body;
                }
                while (open.Count > 0 && open[open.Count - 1].Key >= indent)
                {
                    open.RemoveAt(open.Count - 1);
                }
                if (open.Count == 0)
                {
                    roots.Add(node);
                }
                else
                {
                    open[open.Count - 1].Value.Children.Add(node);
                }
                open.Add(new KeyValuePair<int, Node>(indent, node));
            }
            return roots;
        }

        // A "#" at the start of the text or after a blank starts a comment.
        private static string StripComment(string line)
        {
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '#' && (i == 0 || char.IsWhiteSpace(line[i - 1])))
                {
                    return line.Substring(0, i);
                }
            }
            return line;
        }

        // Builds the objects, binds the fields, then (for a scene) sends Awake and OnEnable to active objects.
        internal static List<GameObject> Build(List<Node> nodes, bool asset, string source)
        {
            List<GameObject> roots = new List<GameObject>();
            List<Component> described = new List<Component>();
            HashSet<KeyValuePair<Component, string>> unassigned = new HashSet<KeyValuePair<Component, string>>();
            foreach (Node node in nodes)
            {
                roots.Add(Create(node, null, asset, described, unassigned));
            }
            Bind(described, asset, unassigned);
            if (!asset)
            {
                foreach (GameObject root in roots)
                {
                    Engine.s_Roots.Add(root);
                }
                foreach (GameObject root in roots)
                {
                    Engine.ActivateTree(root);
                }
            }
            return roots;
        }

        private static GameObject Create(Node node, GameObject parent, bool asset, List<Component> described, HashSet<KeyValuePair<Component, string>> unassigned)
        {
            GameObject go = new GameObject(node.Name, asset, false);
            go.m_ActiveSelf = node.Active;
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent.m_Transform;
                parent.m_Transform.m_Children.Add(go.m_Transform);
            }
            Component last = null;
            foreach (string name in node.Components)
            {
                int equals = name.IndexOf('=');
                if (equals > 0 && last != null && name.Substring(equals + 1) == "null")
                {
                    unassigned.Add(new KeyValuePair<Component, string>(last, name.Substring(0, equals)));
                    continue;
                }
                if (equals > 0 && last != null)
                {
                    SetValue(last, name.Substring(0, equals), name.Substring(equals + 1), node.Where);
                    continue;
                }
                Type type = FindComponentType(name);
                if (type == null)
                {
                    // Unity would keep a missing-script slot on the object; here an unknown name
                    // is only reported, and any Field=value entries after it still go to the
                    // previous component, if there is one.
                    Debug.Print(node.Where + ": unknown component '" + name + "' on '" + node.Name + "'.");
                    continue;
                }
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    continue;
                }
                Component component = Engine.CreateComponent(go, type);
                if (component != null)
                {
                    described.Add(component);
                    last = component;
                }
            }
            foreach (Node child in node.Children)
            {
                Create(child, go, asset, described, unassigned);
            }
            return go;
        }

        private static void SetValue(Component component, string name, string value, string where)
        {
            FieldInfo field = Serialization.Fields(component.GetType()).FirstOrDefault(f => f.Name == name);
            if (field == null)
            {
                Debug.Print(where + ": no serialized field '" + name + "' on " + component.GetType().Name + ".");
                return;
            }
            // Conversion uses Convert.ChangeType with the invariant culture, so only simple values
            // such as numbers, bools and text can be set this way, while Unity's scene data can
            // hold any serializable type.
            field.SetValue(component, Convert.ChangeType(value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
        }

        // ---- binding

        private static void Bind(List<Component> described, bool asset, HashSet<KeyValuePair<Component, string>> unassigned)
        {
            Queue<KeyValuePair<Component, int>> queue = new Queue<KeyValuePair<Component, int>>();
            foreach (Component component in described)
            {
                queue.Enqueue(new KeyValuePair<Component, int>(component, 0));
            }
            while (queue.Count > 0)
            {
                KeyValuePair<Component, int> item = queue.Dequeue();
                if (item.Value < BindLevels)
                {
                    BindFields(item.Key, item.Value, queue, asset, unassigned);
                }
            }
        }

        private static void BindFields(Component component, int level, Queue<KeyValuePair<Component, int>> queue, bool asset, HashSet<KeyValuePair<Component, string>> unassigned)
        {
            GameObject owner = component.m_GameObject;
            foreach (FieldInfo field in Serialization.Fields(component.GetType()))
            {
                Type type = field.FieldType;
                if (Serialization.IsObjectReference(type) || type == typeof(Sprite))
                {
                    if (Object.IsNull(field.GetValue(component) as Object) && !unassigned.Contains(new KeyValuePair<Component, string>(component, field.Name)))
                    {
                        // Unlike Unity, which leaves an unassigned reference null, an empty field
                        // here is bound to the child object named after the field, or to the
                        // component of its type there, making a placeholder child of that name if
                        // none exists; only Field=null in the description keeps it empty.
                        field.SetValue(component, Resolve(owner, field.Name, type, true, level, queue, asset));
                    }
                    continue;
                }
                Type element = Serialization.ElementType(type);
                if (element != null && (Serialization.IsObjectReference(element) || element == typeof(Sprite)))
                {
                    field.SetValue(component, BindList(owner, field, element, (IList)field.GetValue(component), level, queue, asset));
                }
            }
        }

        // Elements to the children "Field[0]", "Field[1]", ...; null elements of a sized array or list get
        // placeholders; an empty one stays empty.
        private static object BindList(GameObject owner, FieldInfo field, Type element, IList current, int level, Queue<KeyValuePair<Component, int>> queue, bool asset)
        {
            int length = current == null ? 0 : current.Count;
            List<object> items = new List<object>();
            // Unity sizes an array from the scene data alone; here it also grows by each further
            // child named Field[length], Field[length + 1] and so on, until an index has no such
            // child.
            for (int i = 0; ; i++)
            {
                object existing = i < length ? current[i] : null;
                if (!Object.IsNull(existing as Object))
                {
                    items.Add(existing);
                    continue;
                }
                string name = field.Name + "[" + i + "]";
                object value = Resolve(owner, name, element, i < length, level, queue, asset);
                if (value == null && i >= length)
                {
                    break;
                }
                items.Add(value);
            }
            if (field.FieldType.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            IList list = (IList)Activator.CreateInstance(field.FieldType);
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }

        // The child named so (any depth, nearest first), or a new placeholder child; a component type is
        // taken from that object, or added to it. Art (a Sprite) is a blank sprite named so.
        private static object Resolve(GameObject owner, string name, Type type, bool placeholder, int level, Queue<KeyValuePair<Component, int>> queue, bool asset)
        {
            if (type == typeof(Sprite))
            {
                // A Sprite field, which stays null in Unity when unassigned, gets a blank sprite
                // named after the field whenever a placeholder is wanted or a descendant of that
                // name exists.
                return placeholder || FindDescendant(owner, name) != null ? new Sprite { m_Name = name } : null;
            }
            GameObject target = FindDescendant(owner, name);
            if (target == null)
            {
                if (!placeholder)
                {
                    return null;
                }
                target = new GameObject(name, asset, false);
                target.m_Transform.m_Parent = owner.m_Transform;
                owner.m_Transform.m_Children.Add(target.m_Transform);
            }
            if (type == typeof(GameObject))
            {
                return target;
            }
            Component component = target.GetComponent(type);
            // A missing component is added to the target and queued for binding one level deeper;
            // an abstract type cannot be added, so null is returned.
            if (component == null && !type.IsAbstract)
            {
                component = Engine.CreateComponent(target, type);
                if (component != null)
                {
                    queue.Enqueue(new KeyValuePair<Component, int>(component, level + 1));
                }
            }
            return component;
        }

        private static GameObject FindDescendant(GameObject owner, string name)
        {
            Queue<Transform> queue = new Queue<Transform>(owner.m_Transform.m_Children);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.m_GameObject.m_Name == name)
                {
                    return t.m_GameObject;
                }
                foreach (Transform child in t.m_Children)
                {
                    queue.Enqueue(child);
                }
            }
            return null;
        }

        // ---- component types, by simple name over the loaded assemblies

        internal static Type FindComponentType(string name)
        {
            lock (s_Types)
            {
                IndexTypes();
                List<Type> candidates;
                if (!s_Types.TryGetValue(name, out candidates))
                {
                    return null;
                }
                // The project's own types (global namespace) first, then the engine's.
                return candidates.OrderBy(t => t.Namespace == null ? 0 : t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal) ? 1 : 2).First();
            }
        }

        private static void IndexTypes()
        {
            if (!s_ProjectLoaded)
            {
                s_ProjectLoaded = true;
                try
                {
                    // The project's own types, even before anything has used them.
                    Assembly.Load(new AssemblyName("Assembly-CSharp"));
                }
                catch (Exception)
                {
                }
            }
            Assembly engine = typeof(Component).Assembly;
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies.Length == s_IndexedAssemblies)
            {
                return;
            }
            s_IndexedAssemblies = assemblies.Length;
            s_Types.Clear();
            foreach (Assembly assembly in assemblies)
            {
                if (assembly.IsDynamic || (assembly != engine && !assembly.GetReferencedAssemblies().Any(a => a.Name == engine.GetName().Name)))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                {
                    if (!typeof(Component).IsAssignableFrom(type) || type.ContainsGenericParameters)
                    {
                        continue;
                    }
                    AddType(type.Name, type);
                    if (type.FullName != type.Name)
                    {
                        AddType(type.FullName, type);
                    }
                }
            }
        }

        private static void AddType(string key, Type type)
        {
            List<Type> list;
            if (!s_Types.TryGetValue(key, out list))
            {
                list = new List<Type>();
                s_Types[key] = list;
            }
            list.Add(type);
        }
    }
}
