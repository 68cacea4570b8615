// Stand-in for the Unity engine: UnityEngine.Time, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Time
    {
        public static float deltaTime { get; set; }

        public static float time { get; set; }

        public static float timeScale { get; set; }
    }
}
