using System;

namespace Hearts.ScriptUtils
{
    /// <summary>
    /// A range of floats from the manifest; Random draws a value within it.
    /// </summary>
    [Serializable]
    public class FloatRange
    {
        public float min;
        public float max;

        public float Random()
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
