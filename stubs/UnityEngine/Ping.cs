// Stand-in for the Unity engine: UnityEngine.Ping, as this project calls it.
namespace UnityEngine
{
    // Sends nothing.
    public sealed class Ping
    {
        public Ping(string address)
        {
        }
    }
}
