// Stand-in for the Unity engine: UnityEngine.Mathf, as this project calls it.
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }
}
