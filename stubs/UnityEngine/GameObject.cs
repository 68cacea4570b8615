// Stand-in for the Unity engine: UnityEngine.GameObject, as this project calls it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();

        internal readonly RectTransform m_Transform;

        internal bool m_ActiveSelf = true;

        // A prefab from Resources: not in the scene, no messages, not unloaded with the scene.
        internal readonly bool m_IsAsset;

        // Kept across scene loads (DontDestroyOnLoad).
        internal bool m_DontDestroy;

        public GameObject(string name)
            : this(Engine.NameOnMainThread(name), false, true)
        {
        }

        internal GameObject(string name, bool asset, bool sceneRoot)
        {
            m_Name = name ?? "";
            m_IsAsset = asset;
            GameObject previous = Engine.s_Constructing;
            Engine.s_Constructing = this;
            try
            {
                // Every object gets a RectTransform here, even one made from script, whereas Unity
                // gives a new GameObject a plain Transform and only UI objects carry a
                // RectTransform.
                m_Transform = new RectTransform();
            }
            finally
            {
                Engine.s_Constructing = previous;
            }
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset && sceneRoot)
            {
                Engine.s_Roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasLive = Engine.IsLive(this);
            m_ActiveSelf = value;
            bool isLive = Engine.IsLive(this);
            if (!wasLive && isLive)
            {
                Engine.ActivateTree(this);
            }
            else if (wasLive && !isLive)
            {
                Engine.DeactivateTree(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (!component.m_Destroyed && component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (!component.m_Destroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        // Depth first over this object (searched even when inactive, as in Unity) and its active children.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null || !activeInHierarchy)
            {
                return found;
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                found = child.m_GameObject.activeInHierarchy ? child.m_GameObject.GetComponentInChildren<T>() : default(T);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        // Finds an active object by name, or by path "A/B/C" ("/A/B" when A is a root).
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            bool rooted = name.StartsWith("/", StringComparison.Ordinal);
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in Engine.s_Roots.ToArray())
            {
                GameObject found = FindIn(root, parts, rooted);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string[] parts, bool rooted)
        {
            if (!Engine.IsLive(go))
            {
                return null;
            }
            if (go.m_Name == parts[parts.Length - 1] && MatchesPath(go, parts, rooted))
            {
                return go;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                GameObject found = FindIn(child.m_GameObject, parts, rooted);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static bool MatchesPath(GameObject go, string[] parts, bool rooted)
        {
            Transform current = go.m_Transform;
            for (int i = parts.Length - 2; i >= 0; i--)
            {
                current = current.m_Parent;
                if (current == null || current.m_GameObject.m_Name != parts[i])
                {
                    return false;
                }
            }
            return !rooted || current.m_Parent == null;
        }

        // Calls the method on every MonoBehaviour of the object, whatever its access modifier; a string
        // argument is converted to the method's parameter type (an object's name for an object). The host uses it for a button wired to the
        // method, so the object becomes the current selection first, as a click makes it.
        public void SendMessage(string methodName, object value)
        {
            if (!Engine.IsLive(this))
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(this);
            if (!Deliver(methodName, value))
            {
                Debug.Print("SendMessage " + methodName + " has no receiver on '" + m_Name + "'!");
            }
        }

        // Whether a behaviour of the object has the method.
        internal bool Deliver(string methodName, object value)
        {
            bool received = false;
            foreach (Component component in m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.m_Destroyed)
                {
                    continue;
                }
                MethodInfo method = Messages.FindReceiver(behaviour.GetType(), methodName, value != null);
                if (method == null)
                {
                    continue;
                }
                received = true;
                object[] arguments;
                if (ConvertArguments(method, value, out arguments))
                {
                    Messages.Invoke(behaviour, method, arguments);
                }
            }
            return received;
        }

        private static bool ConvertArguments(MethodInfo method, object value, out object[] arguments)
        {
            ParameterInfo[] parameters = method.GetParameters();
            arguments = new object[parameters.Length];
            if (parameters.Length == 0)
            {
                return true;
            }
            Type type = parameters[0].ParameterType;
            if (value == null || type.IsInstanceOfType(value))
            {
                arguments[0] = value;
                return true;
            }
            try
            {
                // The parsing below (enum names without regard to case, object names looked up
                // with Find, "0" and "1" as bools, Convert.ChangeType for the rest) is this stub's
                // own; Unity's SendMessage hands the argument over as it is and does not turn a
                // string into the parameter's type.
                string text = value as string;
                if (type.IsEnum)
                {
                    arguments[0] = Enum.Parse(type, value.ToString(), true);
                }
                else if (text != null && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                {
                    // an object argument (a toggle wired with itself, say) is named by the object that holds it
                    GameObject named = Find(text);
                    arguments[0] = named == null || type == typeof(GameObject) ? named : (object)named.GetComponent(type);
                }
                else if (type == typeof(bool) && text != null && (text == "0" || text == "1"))
                {
                    arguments[0] = text == "1";
                }
                else
                {
                    arguments[0] = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
                return true;
            }
            catch (Exception)
            {
                Debug.Print("SendMessage " + method.Name + ": cannot convert '" + value + "' to " + type.Name);
                return false;
            }
        }
    }
}
