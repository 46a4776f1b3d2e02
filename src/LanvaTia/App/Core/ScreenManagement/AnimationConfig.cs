/*
 * Slides a UI element with iTween between its laid-out anchored position and a point one parent
 * width or height away, then reports completion. AnimateIn and AnimateOut store a callback, then
 * either finish at once (NONE) or start a tween whose onupdate drives MoveGuiElement and whose
 * oncomplete names AnimateInCompleted or AnimateOutCompleted. Those run the stored callback and,
 * when enabled and configured, send a PlayMaker event. Both positions are captured once, on the
 * first animation, and reused after that.
 */
using UnityEngine;

namespace LanvaTia.App.Core.ScreenManagement
{
	public class AnimationConfig : MonoBehaviour 
	{

		public enum AnimationDirection
		{
			EAST,
			WEST,
			NORTH,
			SOUTH
		};

		public enum AnimationType 
		{
			NONE,
			TWEEN,
			CUSTOM
		};

		public delegate void AnimationEvent();

		AnimationEvent animateInCompleteCallback;
		AnimationEvent animateOutCompleteCallback;
		

		[HideInInspector,SerializeField]
	    AnimationDirection m_AnimationDirection = AnimationDirection.SOUTH;
		
	    [HideInInspector,SerializeField]
	    bool m_SendPlayMakerEvents;

	    [HideInInspector,SerializeField]
	    PlayMakerFSM m_PlayMakerFSM;
	    
		[HideInInspector,SerializeField]
	    string m_PresentCompleteEvent;
	    
		[HideInInspector,SerializeField]
	    string m_RemoveCompleteEvent;

		[SerializeField]
		AnimationType m_AnimationType;
		
		[HideInInspector,SerializeField]
	    float m_AnimationTime = 0.5f;

		/// <summary>
		/// m_CorrectPosition is the anchored position captured on the first animation;
		/// m_OffscreenPosition is that point shifted one parent width or height in
		/// m_AnimationDirection.
		/// </summary>
		Vector2 m_CorrectPosition;
		Vector2 m_OffscreenPosition;
		/// <summary>
		/// Cleared by the first AnimateIn (TWEEN) or AnimateOut call, so later changes to layout or
		/// direction do not move the captured positions.
		/// </summary>
		bool m_FirstAnimation = true;


		public AnimationType animationType
		{get{ return m_AnimationType;}}


		
		
		public AnimationDirection animationDirection
		{
			get
			{
				return m_AnimationDirection;
			}
			set
			{
				m_AnimationDirection = value;
			}
		}

		
		public float animationTime
		{
			get
			{
				return m_AnimationTime;
			}
			set
			{
				m_AnimationTime = value;
			}
		}



		public bool sendPlayMakerEvents
		{
			get
			{
				return m_SendPlayMakerEvents;
			}
			set
			{
				m_SendPlayMakerEvents = value;
			}
		}

		public PlayMakerFSM playMakerFSM
		{
			get
			{
				return m_PlayMakerFSM;
			}
			set
			{
				m_PlayMakerFSM = value;
			}
		}

		public string presentCompleteEvent
		{
			get
			{
				return m_PresentCompleteEvent;
			}
			set
			{
				m_PresentCompleteEvent = value;
			}
		}


		public string removeCompleteEvent
		{
			get
			{
				return m_RemoveCompleteEvent;
			}
			set
			{
				m_RemoveCompleteEvent = value;
			}
		}


		/// <summary>
		/// Needs a parent with a RectTransform. Example: SOUTH, anchored position (0, 0) and parent
		/// height 1080 give an offscreen point of (0, -1080), one full parent height below.
		/// </summary>
		void SetupPositions()
		{
			m_CorrectPosition = gameObject.GetComponent<RectTransform>().anchoredPosition;

			if (m_AnimationDirection == AnimationDirection.SOUTH)
			{
				m_OffscreenPosition = new Vector2(m_CorrectPosition.x, m_CorrectPosition.y - transform.parent.GetComponent<RectTransform>().rect.height);
			}

			if (m_AnimationDirection == AnimationDirection.NORTH)
			{
				m_OffscreenPosition = new Vector2(m_CorrectPosition.x, m_CorrectPosition.y + transform.parent.GetComponent<RectTransform>().rect.height);
			}

			if (m_AnimationDirection == AnimationDirection.WEST)
			{
				m_OffscreenPosition = new Vector2(m_CorrectPosition.x - transform.parent.GetComponent<RectTransform>().rect.width, m_CorrectPosition.y);
			}

			if (m_AnimationDirection == AnimationDirection.EAST)
			{
				m_OffscreenPosition = new Vector2(m_CorrectPosition.x + transform.parent.GetComponent<RectTransform>().rect.width, m_CorrectPosition.y);
			}
		
		}
        
		/// <summary>
		/// The callback is stored before the switch because NONE completes synchronously and
		/// AnimateInCompleted reads it at once.
		/// </summary>
		internal void AnimateIn(AnimationEvent callback)
		{
            animateInCompleteCallback = callback;

            switch (m_AnimationType)
			{
			
			case AnimationType.NONE:
				AnimateInCompleted();
				break;
			case AnimationType.TWEEN:
				if (m_FirstAnimation)
				{
					SetupPositions();
					m_FirstAnimation = false;
				}

				// Snaps to the offscreen point first so the element always slides in from outside,
				// wherever it was left.
				gameObject.GetComponent<RectTransform>().anchoredPosition = m_OffscreenPosition;
				// iTween sends MoveGuiElement each update with the interpolated Vector2 and
				// AnimateInCompleted after m_AnimationTime seconds, both by name on this
				// gameObject, so renaming those methods stops the animation.
				iTween.ValueTo(gameObject, iTween.Hash("from", gameObject.GetComponent<RectTransform>().anchoredPosition, "to", m_CorrectPosition, "time", m_AnimationTime, "oncomplete", "AnimateInCompleted", "onupdate","MoveGuiElement"));
				break;
			}
		}
		
		internal void AnimateOut(AnimationEvent callback)
		{
			// Unlike AnimateIn, positions are captured here for NONE as well as TWEEN.
			if (m_FirstAnimation)
			{
				SetupPositions();
				m_FirstAnimation = false;
			}

			animateOutCompleteCallback = callback;

			switch (m_AnimationType)
			{
			case AnimationType.NONE:
				AnimateOutCompleted();
				break;
			case AnimationType.TWEEN:
				// Starts from m_CorrectPosition rather than the current position, so an element
				// that had moved jumps back to its laid-out spot first.
				iTween.ValueTo(gameObject, iTween.Hash("from", m_CorrectPosition, "to", m_OffscreenPosition, "time", m_AnimationTime, "oncomplete", "AnimateOutCompleted", "onupdate","MoveGuiElement"));
				break;
			}
		}
		
		void AnimateInCompleted()
		{
			if (animateInCompleteCallback != null)
			{
				animateInCompleteCallback();
			}
			// The C# callback runs before the PlayMaker event; the Unity object check on
			// m_PlayMakerFSM skips a missing or destroyed FSM.
			if (m_SendPlayMakerEvents && m_PlayMakerFSM && !string.IsNullOrEmpty(m_PresentCompleteEvent))
			{
				m_PlayMakerFSM.SendEvent(m_PresentCompleteEvent);
			}
		}
		
		void AnimateOutCompleted()
		{
			if (animateOutCompleteCallback != null)
			{
				animateOutCompleteCallback();
			}
			if (m_SendPlayMakerEvents && m_PlayMakerFSM && !string.IsNullOrEmpty(m_RemoveCompleteEvent))
			{
				m_PlayMakerFSM.SendEvent(m_RemoveCompleteEvent);
			}
		}

		/// <summary>
		/// Receives each interpolated value from iTween's onupdate.
		/// </summary>
		void MoveGuiElement(Vector2 position)
		{
			gameObject.GetComponent<RectTransform>().anchoredPosition = position;
		}
	}
}
