// Stand-in for the Unity engine: UnityEngine.RectTransform, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Rect rect { get; set; }

        public Vector2 sizeDelta { get; set; }
    }
}
