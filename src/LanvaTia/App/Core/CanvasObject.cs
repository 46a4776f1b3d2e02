/*
 * Records the object's parent at Awake so RestoreParent can reattach it there later, or move it to
 * the scene root if it had none.
 */
using UnityEngine;

namespace LanvaTia.App.Core
{
	public class CanvasObject : MonoBehaviour
	{
		GameObject m_Parent;

		public void Awake()
		{
			if(transform.parent != null)
			{
				m_Parent = transform.parent.gameObject;
			}
		}

		public void RestoreParent()
		{
			if(m_Parent == null)
			{
				transform.SetParent(null, false);
			}
			else
			{
				transform.SetParent(m_Parent.transform, false);
			}	
		}

	}
}
