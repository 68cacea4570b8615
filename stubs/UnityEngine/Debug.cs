// Stand-in for the Unity engine: UnityEngine.Debug, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message)
        {
        }
    }
}
