// Stand-in for the Unity engine: UnityEngine.Color, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float a;

        public static Color clear { get; set; }

        public static Color gray { get; set; }

        public static Color white { get; set; }

        public static Color yellow { get; set; }
    }
}
