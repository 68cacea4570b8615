// Stand-in for the Unity engine: UnityEngine.Vector2, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float y;

        public Vector2(float x, float y)
        {
        }
    }
}
