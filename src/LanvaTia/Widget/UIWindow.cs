using UnityEngine;
using UnityEngine.UI;
using LanvaTia.App.Core.ScreenManagement;
using Zenject;


namespace LanvaTia.Widget
{
	/// <summary>
	/// A window is shown and hidden through its CanvasGroup alpha and an optional AnimationConfig
	/// on the same object.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
	public class UIWindow : PresentableCanvasObject
	{
		public delegate void UIWindowEvent();

        public event UIWindowEvent OnPresentComplete;
        public event UIWindowEvent OnRemoveComplete;


		
		private WidgetSkin m_DefaultWidgetSkin;
		private WPanel m_MainPanel;
		private WidgetSkin m_WidgetSkin;

		
		
		public PlayMakerFSM m_UIHandler;

		[Inject]
		private UIWidgetSkinManager m_WidgetSkinManager;


		public UIWidgetSkinManager widgetSkinManager { get { return m_WidgetSkinManager; }}
		public WidgetSkin widgetSkin { get { return m_WidgetSkin;}}
		
		
		private CanvasGroup _canvasGroup;
		/// <summary>
		/// Cached after the first call. A CanvasGroup is added if none is found.
		/// </summary>
		public CanvasGroup GetCanvasGroup()
		{
			if(_canvasGroup == null)
			{
				_canvasGroup = GetComponent<CanvasGroup>();
				
				if (_canvasGroup == null)
				{
					_canvasGroup = gameObject.AddComponent<CanvasGroup>();
				}
				
			}
			return _canvasGroup;
		}


		public virtual void Present()
		{
			// The window becomes visible before the in animation starts, so the slide can be seen.
			GetCanvasGroup().alpha = 1.0f;
			if(GetComponent<AnimationConfig>())
			{
				GetComponent<AnimationConfig>().AnimateIn(PresentComplete);
			}
			else
			{
				PresentComplete();
			}
		}
		
		public virtual void PresentComplete()
		{
			if (OnPresentComplete != null)
			{
				OnPresentComplete();
			}
		}


		void Update()
		{
			// Widgets are looked up again every frame. Widgets on inactive objects are skipped.
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			for( int i = 0; i < widgets.Length; ++i)
			{
				widgets[i].UpdateWidget();
			}
		}


		
		// Called when the screen manager 'loses' focus and has removed the window from it's stack.  In other words
		// The screen is no longer active but may not be removed from the scene right away due to transition and animating
		// effects.
		public virtual void Remove(UIWindowEvent removeCompleteCallback = null)
		{
			if (removeCompleteCallback != null)
			{
				// The callback runs once, when this removal completes.
				UIWindowEvent once = null;
				once = () => { OnRemoveComplete -= once; removeCompleteCallback(); };
				OnRemoveComplete += once;
			}
			
			
			if(GetComponent<AnimationConfig>())
			{
				GetComponent<AnimationConfig>().AnimateOut(RemoveComplete);
			}
			else
			{
				RemoveComplete();
			}
		}
		
		// Called when the screen manager has removed the window from it's stack.  The window is no longer active but
		// may not be removed from the scene right away due to transition and animating effects.
		public virtual void RemoveComplete()
		{
			// The window is hidden, then returned to its original container or destroyed. Destroy
			// takes effect at the end of the frame, so OnRemoveComplete still fires.
			GetCanvasGroup().alpha = 0.0f;
			if (!ReturnToOffScreenCanvas())
			{
				Destroy(gameObject);
			}
			if (OnRemoveComplete != null)
			{
				OnRemoveComplete();
			}
		}




		#region unity Functions

		
		void Awake()
		{
			// The main panel is the first WPanel found on this object or its children.
			m_MainPanel = GetComponentInChildren<WPanel>();
			if (m_MainPanel != null)
			{
				m_MainPanel.OnWidgetAdded += OnWidgetAdded;
				m_MainPanel.OnWidgetRemoved += OnWidgetRemoved;		
			}	
		}
		
		void Start()
		{
			ValidateChildren();			
		}



		public void OnWidgetAdded( WPanel src, UIWidget aWidget)
		{
		}
		
		public void OnWidgetRemoved( WPanel src, UIWidget aWidget)
		{
		}
		
		void OnTransformChildrenChanged()
		{
			ValidateChildren();
		}

		private void ValidateChildren()
		{
		}
		
		
		
		/// <summary>
		/// Records the skin and passes it to every active child widget. Widgets set to dontUseSkin
		/// ignore it.
		/// </summary>
		public void SetWidgetSkin(WidgetSkin aWidgetSkin)
		{ 
			m_WidgetSkin = aWidgetSkin;
			
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			foreach (UIWidget widget in widgets)
			{
				widget.SetWidgetSkin(aWidgetSkin);
			}
		}

		#endregion

	}
}
