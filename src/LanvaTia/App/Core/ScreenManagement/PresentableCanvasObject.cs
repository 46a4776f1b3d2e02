using UnityEngine;
using LanvaTia.App.Core;

namespace LanvaTia.App.Core.ScreenManagement
{
	/// <summary>
	/// Base for objects that go back to the container they started in when removed, and that are
	/// destroyed along with that container.
	/// </summary>
	public abstract class PresentableCanvasObject : MonoBehaviour
	{

		UnpresentedWindowContainer m_OriginalCanvas;

		UnpresentedWindowContainer originalCanvas
		{
			set
			{
				// A window moved to another container leaves the old one, so that container's
				// destruction no longer destroys it.
				if (m_OriginalCanvas != null)
				{
					m_OriginalCanvas.onDestroy -= OriginalCanvasDestroyed;
				}
				m_OriginalCanvas = value;


				// Removing the handler before adding it keeps a single subscription, even if
				// Initialize runs twice.
				m_OriginalCanvas.onDestroy -= OriginalCanvasDestroyed;
				m_OriginalCanvas.onDestroy += OriginalCanvasDestroyed;
			}
		}


		public void Initialize ()
		{
			// Only objects whose current parent is an UnpresentedWindowContainer get an original
			// canvas.
			if (transform.parent.GetComponent<UnpresentedWindowContainer>())
			{
				originalCanvas = transform.parent.GetComponent<UnpresentedWindowContainer>();
			}
		}

		void OriginalCanvasDestroyed ()
		{
			//unity can call this late (after the gameobject is already destroyed)
			if (this == null)
				return; 

			// This includes the object itself. Nested objects go back to their own containers
			// before this one is destroyed.
			PresentableCanvasObject[] pco = GetComponentsInChildren<PresentableCanvasObject>();
			for (int i = 0; i < pco.Length; i++)
			{
				pco [i].ReturnToOffScreenCanvas();
			}
				
			Destroy(gameObject);
		}

		protected virtual void OnDestroy ()
		{
			if (m_OriginalCanvas != null)
			{
				m_OriginalCanvas.onDestroy -= OriginalCanvasDestroyed;
			}
		}

		/// <summary>
		/// Returns false when there is no original canvas. Callers then destroy the object.
		/// </summary>
		protected bool ReturnToOffScreenCanvas ()
		{
			if (m_OriginalCanvas != null)
			{
				gameObject.transform.SetParent (m_OriginalCanvas.transform,false);
				return true;
			}

			return false;
		}
	}
}
