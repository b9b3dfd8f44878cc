// Stand-in for UnityEngine.Random: a seeded pseudo-random source.
namespace UnityEngine
{
    public static partial class Random
    {
        static System.Random s_Random = new System.Random();

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        public static float value => (float)s_Random.NextDouble();

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);

        // The upper end excluded; min when max is not above it.
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive > minInclusive ? s_Random.Next(minInclusive, maxExclusive) : minInclusive;
    }
}
