// Stand-in for the Unity engine: UnityEngine.UI.Slider, as this project calls it.
using System;

namespace UnityEngine.UI
{
    // The value stays between 0 and maxValue, as in Unity. The project's one slider, the splash loading bar, runs
    // from 0 to 100 in its scene; a description cannot set that, so 100 is the default here (Unity's is 1).
    public class Slider : Selectable
    {
        private const float MinValue = 0f;

        [SerializeField]
        private float m_MaxValue = 100f;

        [SerializeField]
        private float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                m_Value = Clamp(m_Value);
            }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = Clamp(value); }
        }

        private float Clamp(float v)
        {
            return m_MaxValue >= MinValue ? Math.Clamp(v, MinValue, m_MaxValue) : Math.Clamp(v, m_MaxValue, MinValue);
        }
    }
}
