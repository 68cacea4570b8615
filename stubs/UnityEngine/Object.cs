// Stand-in for the Unity engine: UnityEngine.Object, as this project calls it.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = "";

        internal bool m_Destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value ?? "";
        }

        // A destroyed object compares equal to null, as in Unity.
        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (other as Object);
        }

        public override int GetHashCode()
        {
            // The hash comes from the reference identity here, while Unity's Object returns its
            // instance ID.
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Engine.RequestDestroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.RequestDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.KeepOnLoad(target);
        }

        // A copy of a plain asset (Sprite, AudioClip, ...).
        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_Destroyed = false;
            return copy;
        }
    }
}
