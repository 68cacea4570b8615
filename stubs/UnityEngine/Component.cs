// Stand-in for the Unity engine: UnityEngine.Component, as this project calls it.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        // Set by the engine while it constructs a component, so that constructors already see their object.
        internal GameObject m_GameObject = Engine.s_Constructing;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.transform; }
        }

        internal override string GetName()
        {
            return ReferenceEquals(m_GameObject, null) ? m_Name : m_GameObject.name;
        }

        internal override void SetName(string value)
        {
            if (ReferenceEquals(m_GameObject, null))
            {
                base.SetName(value);
            }
            else
            {
                m_GameObject.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return ReferenceEquals(m_GameObject, null) ? default(T) : m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return ReferenceEquals(m_GameObject, null) ? default(T) : m_GameObject.GetComponentInChildren<T>();
        }
    }
}
