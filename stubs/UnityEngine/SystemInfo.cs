// Stand-in for the Unity engine: UnityEngine.SystemInfo, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; }
    }
}
