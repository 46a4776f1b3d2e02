/*
 * Static helpers for an Animator's base layer: jumping to a normalized time and naming the current
 * state.
 */
using UnityEngine;

namespace LanvaTia.Util
{
	public class AnimaitonUtil
	{
        // anim: gameObject component
        // name: animation's name
        // nTime: normalized time value (0.0f ~ 1.0f)
        public static void SetAnimationToStep(Animator anim, string name, float nTime)
        {
            anim.Play(name, 0, nTime);
        }

        public static string CurrentAnimationName(Animator anim)
        {
            // Finds a name only when the current layer-0 state shares its name with one of the
            // controller's clips; otherwise returns null.
            foreach (var item in anim.runtimeAnimatorController.animationClips)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName(item.name))
                {
                    return item.name;
                }
            }

            return null;
        }

    }
}
