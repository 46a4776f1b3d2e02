/*
 * Marker component with empty Awake and Start that also runs in edit mode.
 */
using UnityEngine;

namespace LanvaTia.App.Core.ScreenManagement
{
	[ExecuteInEditMode]
	public class PresentedWindowContainer : MonoBehaviour 
	{

		void Awake()
		{
			
		}


		void Start()
		{

		}
	}
}
