// Stand-in for the Unity engine: UnityEngine.CanvasGroup, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; }
    }
}
