// Part of the engine stand-in for Unity's value types: Random, Unity's global random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // The upper bound is left out; with max below min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive >= minInclusive ? minInclusive + rng.Next(maxExclusive - minInclusive)
                                         : minInclusive - rng.Next(minInclusive - maxExclusive);

        // Both bounds are included.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
    }
}
