using UnityEngine;
using LanvaTia.App.Core.ScreenManagement;
namespace LanvaTia.Widget
{
	// UIWidget is the base class for the basic building blocks of the UI screens.  All UI windows should contain UI widgets that
	// it can then access it's data and perform an actions.
	public abstract class UIWidget : MonoBehaviour
	{
		[SerializeField]
		private bool m_DontUseSkin = false;
		
		private WidgetSkin m_CurrentSkin;


        internal abstract void OnWidgetAwake();

        internal abstract void OnWidgetStart();

        internal abstract void UpdateWidget();

        internal abstract void UpdateWidgetSkin(WidgetSkin aWidgetSkin);

        void Awake()
		{
			OnWidgetAwake();
		}
		
		
		void Start()
		{
			OnWidgetStart();
		}
		
		public bool dontUseSkin
		{
			get
			{
				return m_DontUseSkin;
			}
			set
			{
				m_DontUseSkin = value;
			}
		}

		/// <summary>
		/// When no skin is set, this falls back to the enclosing window's default skin. It is null
		/// when there is no window or no skin manager.
		/// </summary>
		public WidgetSkin currentSkin
		{
			get
			{
				if (m_CurrentSkin == null)
				{
					UIWindow w = window;
					if (w != null && w.widgetSkinManager != null)
					{
						return w.widgetSkinManager.defaultWidgetSkin;
					}
					else
					{
						return null;
					}
				}
				return m_CurrentSkin;
			}
		}
		
		/// <summary>
		/// The nearest UIWindow on this object or any ancestor, or null outside a window.
		/// </summary>
		public UIWindow window
		{
			get
			{
				Transform current = gameObject.transform;
				
				do
				{
					UIWindow w = current.GetComponent<UIWindow>();
					if (w != null)
					{
						return w;
					}
					
					current = current.parent;
					
				}while (current != null);
				
				return null;
			}
		}
		
		/// <summary>
		/// With dontUseSkin, the skin is cleared and UpdateWidgetSkin is not called, so currentSkin
		/// then reports the window's default.
		/// </summary>
		internal void SetWidgetSkin(WidgetSkin aWidgetSkin)
		{
			if (!m_DontUseSkin)
			{
				m_CurrentSkin = aWidgetSkin;
				UpdateWidgetSkin(aWidgetSkin);
			}
			else
			{
				m_CurrentSkin = null;
			}
		}
	}
}
