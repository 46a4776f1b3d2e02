using UnityEngine;
using LanvaTia.Widget;
using UnityEngine.UI;

/// <summary>
/// A popup takes pointer input only while presented, by toggling its GraphicRaycaster. Without a
/// raycaster it acts as a plain UIWindow.
/// </summary>
public class UIPopupWindow :  UIWindow
{
	#region UIWindow Functions

	// Called when the screen manager 'loses' focus and has removed the window from it's stack.  In other words
	// The screen is no longer active but may not be removed from the scene right away due to transition and animating
	// effects.
	public override void Remove(UIWindowEvent removeCompleteCallback = null)
	{
		GraphicRaycaster graphicRaycaster = GetComponent<GraphicRaycaster>();
		// Input is cut before the out animation, so the popup cannot be clicked while it slides
		// away.
		if (graphicRaycaster != null)
		{
			graphicRaycaster.enabled = false;
		}
		base.Remove(removeCompleteCallback);
	}

	/// Called when the screen manager 'gains' focus and has added the window to it's stack
	public override void Present()
	{
		GraphicRaycaster graphicRaycaster = GetComponent<GraphicRaycaster>();
		if (graphicRaycaster != null)
		{
			graphicRaycaster.enabled = true;
		}
		
		base.Present();
	}

	
	#endregion
}
