// Stand-in for the Unity engine: UnityEngine.YieldInstruction, as this project calls it.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
