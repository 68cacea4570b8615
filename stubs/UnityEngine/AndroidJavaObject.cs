// Stand-in for the Unity engine: UnityEngine.AndroidJavaObject, as this project calls it.
using System;

namespace UnityEngine
{
    // There is no Android: a call is printed (the Java class it came from, method and arguments) and does nothing.
    public class AndroidJavaObject : IDisposable
    {
        internal string m_ClassName;

        internal AndroidJavaObject()
        {
        }

        /// <summary>
        /// Unity releases the Java reference here; this stub holds none.
        /// </summary>
        public void Dispose()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject " + m_ClassName + "." + methodName + "(" + string.Join(", ", args) + "): no device, nothing done");
        }

        public override string ToString()
        {
            return m_ClassName;
        }
    }
}
