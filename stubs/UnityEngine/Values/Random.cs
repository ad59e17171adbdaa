// Stand-in for UnityEngine.Random (one shared, seedable System.Random).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random sRandom = new System.Random();

        /// <summary>
        /// Seeding replays System.Random's sequence, not Unity's numbers for that seed.
        /// </summary>
        public static void InitState(int seed) { sRandom = new System.Random(seed); }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? sRandom.Next(minInclusive, maxExclusive) : minInclusive;
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static float value => sRandom.Next(0, 16777217) / 16777216f;
    }
}
