// Stand-in for the Unity engine: UnityEngine.Transform, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Plain maths: a child's world position is its parent's position plus its local position scaled by
    // the parent's world scale; rotations only add up their Euler angles.
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;

        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Vector3 m_LocalPosition;

        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        internal Vector3 m_LocalEulerAngles;

        internal Transform()
        {
        }

        public Vector3 position
        {
            get
            {
                if (m_Parent == null)
                {
                    return m_LocalPosition;
                }
                // Parent rotation is ignored here, whereas Unity rotates the scaled local position
                // by the parent's rotation before adding it.
                return m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
            }
            set
            {
                if (m_Parent == null)
                {
                    m_LocalPosition = value;
                }
                else
                {
                    m_LocalPosition = Vector3.Divide(Vector3.Subtract(value, m_Parent.position), m_Parent.lossyScale);
                }
            }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 eulerAngles
        {
            get
            {
                if (m_Parent == null)
                {
                    return m_LocalEulerAngles;
                }
                // These are plain sums, never wrapped. Unity keeps each Euler angle between 0 and
                // 360, while here 350 plus 20 gives 370 and negative values stay negative.
                return m_Parent.eulerAngles + m_LocalEulerAngles;
            }
            set
            {
                m_LocalEulerAngles = m_Parent == null ? value : Vector3.Subtract(value, m_Parent.eulerAngles);
            }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent == null)
                {
                    return m_LocalScale;
                }
                return Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
            }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get
            {
                Transform current = this;
                while (current.m_Parent != null)
                {
                    current = current.m_Parent;
                }
                return current;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        // Moves it to that place among its parent's children (a root object keeps its place).
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                return;
            }
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Math.Min(Math.Max(index, 0), m_Parent.m_Children.Count), this);
        }

        // Keeps the world position, scale and rotation, as Unity's SetParent(parent) does.
        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// This overload is internal in this stub, whereas Unity's SetParent(Transform, bool) is
        /// public.
        /// </summary>
        internal void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, null) || parent.m_Destroyed)
            {
                parent = null;
            }
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            GameObject go = m_GameObject;
            for (Transform t = parent; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.Print("SetParent: '" + go.m_Name + "' cannot become a child of itself or of its own child.");
                    return;
                }
            }
            if (parent != null && parent.m_GameObject.m_IsAsset != go.m_IsAsset)
            {
                Debug.Print("SetParent: '" + go.m_Name + "' and '" + parent.m_GameObject.m_Name + "' are not both in the scene (one is a prefab asset).");
                return;
            }
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            Vector3 worldAngles = eulerAngles;
            bool wasLive = Engine.IsLive(go);
            if (m_Parent != null)
            {
                Engine.RemoveRef(m_Parent.m_Children, this);
            }
            else if (!go.m_IsAsset)
            {
                Engine.RemoveRef(Engine.s_Roots, go);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
                Engine.SetKeptOnLoad(go, parent.m_GameObject.m_DontDestroy);
            }
            else if (!go.m_IsAsset)
            {
                Engine.s_Roots.Add(go);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                m_LocalScale = parent == null ? worldScale : Vector3.Divide(worldScale, parent.lossyScale);
                eulerAngles = worldAngles;
            }
            bool isLive = Engine.IsLive(go);
            if (!wasLive && isLive)
            {
                Engine.ActivateTree(go);
            }
            else if (wasLive && !isLive)
            {
                Engine.DeactivateTree(go);
            }
        }

        public Transform GetChild(int index)
        {
            // A bad index throws the list's ArgumentOutOfRangeException here, whereas Unity throws
            // its own out-of-bounds exception.
            return m_Children[index];
        }

        // A child by name, or a path "a/b" below this transform.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.m_Name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates a snapshot, so children reparented during the loop are still visited;
            // Unity's enumerator reads the live children by index.
            return m_Children.ToArray().GetEnumerator();
        }
    }
}
