// Stand-in for the Unity engine: UnityEngine.UI.BaseMeshEffect, as this project calls it.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
    }
}
