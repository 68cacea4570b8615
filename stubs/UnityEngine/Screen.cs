// Stand-in for the Unity engine: UnityEngine.Screen, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get; set; }

        public static int height { get; set; }

        public static int sleepTimeout { get; set; }
    }
}
