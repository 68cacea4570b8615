// Stand-in for the Unity engine: UnityEngine.Animator, as this project calls it.
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps its parameters; nothing is animated, so a trigger stays set (GetBool reads it, as in Unity).
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public bool GetBool(string name)
        {
            object value;
            return m_Parameters.TryGetValue(name, out value) && value is bool && (bool)value;
        }

        /// <summary>
        /// Unity warns on an undefined parameter; this stub stores any name.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            object value;
            return m_Parameters.TryGetValue(name, out value) && value is int ? (int)value : 0;
        }

        public void SetInteger(string name, int value)
        {
            m_Parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            m_Parameters[name] = true;
        }
    }
}
