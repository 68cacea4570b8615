// Stand-in for the Unity engine: UnityEngine.Sprite, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return default(Sprite);
        }
    }
}
