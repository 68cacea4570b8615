// Stand-in for the Unity engine: UnityEngine.UI.Scrollbar, as this project calls it.
using System;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [SerializeField]
        private float m_Value;

        // Between 0 and 1, as in Unity.
        public float value
        {
            get { return m_Value; }
            set { m_Value = Math.Clamp(value, 0f, 1f); }
        }
    }
}
