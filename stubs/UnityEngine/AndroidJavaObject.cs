// Stand-in for the Unity engine: UnityEngine.AndroidJavaObject, as this project calls it.
using System;

namespace UnityEngine
{
    // There is no Android: calls do nothing.
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject()
        {
        }

        public void Dispose()
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }
    }
}
