// Stand-in for the Unity engine: UnityEngine.AndroidJavaObject, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Dispose()
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }
    }
}
