// Stand-in for the Unity engine: UnityEngine.Random, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Random
    {
        public static int Range(int minInclusive, int maxExclusive)
        {
            return default(int);
        }
    }
}
