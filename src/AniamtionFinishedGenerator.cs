using UnityEngine;

/***********************************************

AniamtionFinishedGenerator

This class listens to an animator, monitoring
the normalized time so that it can send a
message when the animation as completed

***********************************************/

public class AniamtionFinishedGenerator : StateMachineBehaviour
{
	/// <summary>
	/// AnimationFinished is sent at most once per state entry.
	/// </summary>
	bool m_AnimationCompleted = false;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_AnimationCompleted = false;
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// normalizedTime reaches 1.0 at the end of the first play and keeps rising on looping
		// states, so the flag stops repeats.
		if (!m_AnimationCompleted && stateInfo.normalizedTime >= 1.0f)
		{
			m_AnimationCompleted = true;
			animator.gameObject.SendMessage("AnimationFinished");
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Covers a state that is left in the same frame it reaches its end.
		if (!m_AnimationCompleted && stateInfo.normalizedTime >= 1.0f)
		{
			m_AnimationCompleted = true;
			animator.gameObject.SendMessage("AnimationFinished");
		}
	}
}
