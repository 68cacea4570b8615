// Stand-in for the Unity engine: UnityEngine.UI.Outline, as this project calls it.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
