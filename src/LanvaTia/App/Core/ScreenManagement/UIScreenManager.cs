/*
 * A game system that registers with the injected GameSystemManager on Start and unregisters on
 * destroy, and presents windows by logging them and pushing them onto its serialized
 * UIWindowStack. Its level, context and pause hooks do nothing.
 */
using UnityEngine;
using LanvaTia.App.Core;
using LanvaTia.Widget;
using Zenject;


namespace LanvaTia.App.Core.ScreenManagement
{
	public class UIScreenManager : AbstractGameSystem
	{
		[Inject]
		private GameSystemManager m_GameSystemManager;

		[Inject]
		private Logger m_Logger;
	    

	    [SerializeField]
	    UIWindowStack windowStack;



		void Start()
		{
			m_GameSystemManager.RegisterGameSystem(this);
		}

		void OnDestroy()
		{
			m_GameSystemManager.UnresgisterGameSystem(this);
		}

		public void PresentWindow(UIWindow window)
		{
            m_Logger.LogMessage("Presenting window [<color=white>" + window.gameObject.name + "</color>].");
            // The stack presents the window, starting any animation, before making it the top
            // child.
            windowStack.PushUIWindow(window);
		}

		public void PresentPopupWindow(UIPopupWindow window)
		{
            m_Logger.LogMessage("Presenting Popup window [<color=white>" + window.gameObject.name + "</color>].");
            // Popups take the same non-modal push path as ordinary windows.
            windowStack.PushUIPopUpWindow(window);
		}

		/// <summary>
		/// Does nothing when the window has no PlayMakerFSM; only the first FSM on the window
		/// receives the event.
		/// </summary>
		public void SendEventToWindow(UIWindow window, string eventName)
		{
			PlayMakerFSM window_fsm = window.GetComponent<PlayMakerFSM>();
			if (window_fsm != null)
			{
				window_fsm.SendEvent(eventName);
			}
		}

        public override void OnLevelLoaded(Level aLevel)
        {
           
        }

        public override void OnLevelReset(Level aLevel)
        {
            
        }

        public override void OnContextLoaded(Context aContext)
        {
            
        }

        public override void OnContextUnloaded(Context aContext)
        {

        }

        public override void OnAppPaused()
        {
        }

        public override void OnAppResumed()
        {
        }
    }
}
