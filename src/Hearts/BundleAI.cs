using UnityEngine;

namespace Hearts
{
    /// <summary>
    /// Art of one opponent, named by the opponent's id.
    /// </summary>
    public class BundleAI : ScriptableObject
    {
        public Sprite avatar;
    }
}
