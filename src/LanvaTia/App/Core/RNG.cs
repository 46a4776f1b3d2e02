using System;

namespace LanvaTia.App.Core
{
    /// <summary>
    /// Random numbers that are safe to draw from the AI's worker threads: one generator per thread.
    /// </summary>
    public static class RNG
    {
        [ThreadStatic]
        private static Random s_Random;

        /// <summary>
        /// An int from min (inclusive) to max (exclusive).
        /// </summary>
        public static int Range(int min, int max)
        {
            if (s_Random == null)
            {
                s_Random = new Random(Guid.NewGuid().GetHashCode());
            }
            return s_Random.Next(min, max);
        }
    }
}
