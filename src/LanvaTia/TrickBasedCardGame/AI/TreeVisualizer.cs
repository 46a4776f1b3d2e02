/*
 * Builds a GameObject hierarchy under a new root that mirrors a search tree, with one object per
 * node named after its move, so the tree can be inspected in the Unity scene.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class TreeVisualizer
	{
		public static void VisualizeTree(Node rootNode)
		{
			GameObject go = new GameObject("AI Tree");
			SpawnNode(rootNode, go, 0);
		}

		private static void SpawnNode(Node n, GameObject parent, int offset)
		{
			string nodeString = "Node";
			if (n.move != null)
				nodeString += " - " + n.move.UniqueID;
		
			GameObject newNode = new GameObject(nodeString);
		
			newNode.AddComponent<VisualNode>().node = n;
		
			newNode.transform.SetParent(parent.transform);
			
			// Each node sits 60 units below its parent and is shifted right by the summed widths
			// of its earlier siblings.
			newNode.transform.localPosition = new Vector3(offset, -60.0f, 0.0f);

			int runningSize = 0;
			foreach (var child in n.childNodes)
			{
				SpawnNode(child.Value, newNode, runningSize);
				runningSize += SizeOfNode(child.Value);
			}
		}

		
		/// <summary>
		/// A leaf is 10 wide; any other node is the sum of its children's widths, but at least 10.
		/// Children of widths 10 and 30 get offsets 0 and 10, and their parent is 40 wide.
		/// </summary>
		private static int SizeOfNode(Node n)
		{
			int size = 10;
			int nodeSize = 0;
			foreach (var child in n.childNodes)
			{
				nodeSize += SizeOfNode(child.Value);
			}
		
			if (nodeSize > size)
				size = nodeSize;
			return size;
		}
	}
}
