// Stand-in for the Unity engine: UnityEngine.Vector2, as this project calls it.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;

        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
