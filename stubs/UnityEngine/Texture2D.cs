// Stand-in for the Unity engine: UnityEngine.Texture2D, as this project calls it.
using System;

namespace UnityEngine
{
    // Keeps its pixels; nothing is drawn.
    public sealed class Texture2D : Texture
    {
        private Color[] m_Pixels;

        internal Texture2D()
            : this(0, 0)
        {
        }

        public Texture2D(int width, int height)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Pixels = new Color[m_Width * m_Height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = color;
            }
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[Math.Max(0, blockWidth) * Math.Max(0, blockHeight)];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    int px = x + i;
                    int py = y + j;
                    if (px >= 0 && py >= 0 && px < m_Width && py < m_Height)
                    {
                        block[j * blockWidth + i] = m_Pixels[py * m_Width + px];
                    }
                }
            }
            return block;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, where Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }
}
