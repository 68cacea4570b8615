// Stand-in for the Unity engine: UnityEngine.RectTransform, as this project calls it.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        // The rectangle around the pivot at the centre.
        public Rect rect
        {
            // Anchors are ignored; in Unity, rect also depends on them.
            get { return new Rect(-m_SizeDelta.x * 0.5f, -m_SizeDelta.y * 0.5f, m_SizeDelta.x, m_SizeDelta.y); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }
}
