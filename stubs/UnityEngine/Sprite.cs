// Stand-in for the Unity engine: UnityEngine.Sprite, as this project calls it.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.m_Name = texture == null ? "" : texture.name;
            return sprite;
        }
    }
}
