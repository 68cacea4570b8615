// Stand-in for the Unity engine: UnityEngine.EventSystems.UIBehaviour, as this project calls it.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
