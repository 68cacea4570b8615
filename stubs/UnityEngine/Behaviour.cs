// Stand-in for the Unity engine: UnityEngine.Behaviour, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        public bool enabled { get; set; }
    }
}
