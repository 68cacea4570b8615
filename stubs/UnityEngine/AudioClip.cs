// Stand-in for the Unity engine: UnityEngine.AudioClip, as this project calls it.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }
}
