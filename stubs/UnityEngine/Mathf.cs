// Stand-in for the Unity engine: UnityEngine.Mathf, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Mathf
    {
        public static int FloorToInt(float f)
        {
            return default(int);
        }
    }
}
