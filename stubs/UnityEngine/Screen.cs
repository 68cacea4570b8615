// Stand-in for the Unity engine: UnityEngine.Screen, as this project calls it.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static int sleepTimeout { get; set; } = -2;
    }
}
