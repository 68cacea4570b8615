// Stand-in for the Unity engine: UnityEngine.SleepTimeout, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int NeverSleep = 0;
    }
}
