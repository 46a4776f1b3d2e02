/*
 * Draws each tree node in the Scene view as a black 80 by 50 box with red lines to its child
 * objects. It holds the Node it represents.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class VisualNode : MonoBehaviour
	{
		[SerializeField] public Node node;

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.black;
			
			Gizmos.DrawCube(transform.position, new Vector3(80.0f, 50.0f, 0.0f));
		
			Gizmos.color = Color.red;
			foreach (Transform child in transform)
			{
				Gizmos.DrawLine(transform.position, child.position);
			}
		}
	}
}
