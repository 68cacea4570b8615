// Stand-in for the Unity engine: UnityEngine.Events.UnityEventBase, as this project calls it.
namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
    }
}
