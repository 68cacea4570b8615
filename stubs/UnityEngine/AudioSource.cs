// Stand-in for the Unity engine: UnityEngine.AudioSource, as this project calls it.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, PlayClipAtPoint here creates no temporary game object to play the clip.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        // Nothing is heard.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }
}
