// Stand-in for the Unity engine: UnityEngine.Events.UnityAction, as this project calls it.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
