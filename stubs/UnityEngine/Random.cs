// Stand-in for the Unity engine: UnityEngine.Random, as this project calls it.
namespace UnityEngine
{
    public sealed class Random
    {
        // min inclusive, max exclusive; min when the range is empty.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return System.Random.Shared.Next(minInclusive, maxExclusive);
        }
    }
}
