// Stand-in for the Unity engine: UnityEngine.UI.MaskableGraphic, as this project calls it.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
