// Stand-in for the Unity engine: UnityEngine.Behaviour, as this project calls it.
using System;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                // Only MonoBehaviours reach the engine; other Behaviours, unlike Unity's, just
                // store the flag.
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null)
                {
                    Engine.EnabledChanged(behaviour);
                }
            }
        }
    }
}
