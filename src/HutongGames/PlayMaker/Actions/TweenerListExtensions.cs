using System.Collections.Generic;
using DG.Tweening;

namespace HutongGames.PlayMaker.Actions
{
    public static class TweenerListExtensions
    {
        /// <summary>
        /// Kills every tween of the list, completing them first when complete is true, and empties
        /// the list.
        /// </summary>
        public static void Clear(this List<Tweener> tweeners, bool complete)
        {
            foreach (Tweener tweener in tweeners)
            {
                tweener.Kill(complete);
            }
            tweeners.Clear();
        }
    }
}
