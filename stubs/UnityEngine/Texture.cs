// Stand-in for the Unity engine: UnityEngine.Texture, as this project calls it.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;

        internal int m_Height;

        internal Texture()
        {
        }

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }
    }
}
