// Stand-in for the Unity engine: UnityEngine.SleepTimeout, as this project calls it.
namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
