// Stand-in for the Unity engine: UnityEngine.Texture2D, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }

        public void SetPixel(int x, int y, Color color)
        {
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            return default(Color[]);
        }

        public void Apply()
        {
        }
    }
}
