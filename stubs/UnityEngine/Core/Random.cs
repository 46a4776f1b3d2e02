// Stand-in for UnityEngine.Random: a seedable pseudo-random source (InitState).
using System;

namespace UnityEngine
{
    public static partial class Random
    {
        private static readonly object s_Lock = new object();
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            // Numbers come from System.Random, so a seed gives other values than Unity's own
            // generator does for that seed.
            lock (s_Lock) s_Random = new System.Random(seed);
        }

        public static float value
        {
            get { lock (s_Lock) return (float)s_Random.NextDouble(); }
        }

        // Inclusive of both ends.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t;
            lock (s_Lock) t = (float)s_Random.NextDouble();
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // Upper end excluded; returns min when max <= min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            lock (s_Lock) return s_Random.Next(minInclusive, maxExclusive);
        }

        public static Quaternion rotation
        {
            get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
        }
    }
}
