/*
 * Reparents CanvasObjects under this object, hands them back to their recorded parent through
 * RestoreParent, and caps the frame rate at 60 on Start.
 */
using UnityEngine;

namespace LanvaTia.App.Core
{
	public class MainCanvas : MonoBehaviour
	{
		public void RemoveFromCanvas (CanvasObject aCanvasObject)
		{

			aCanvasObject.RestoreParent ();
		}

		public void AddToCanvas (CanvasObject aCanvasObject)
		{

			aCanvasObject.transform.SetParent (gameObject.transform, false);
		}

		void Awake ()
		{
		}

		void Start ()
		{
			Application.targetFrameRate = 60;
		}

		void Update ()
		{
		}
	}
}
