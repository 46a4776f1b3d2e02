/*
 * Keeps a stack of reusable Node objects. Init preloads 50000 nodes. GetNode pops the last node
 * and renews it with a move and a parent, adding 1000 more nodes when the pool is empty. Release
 * returns a node and its whole subtree.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public static class NodePool
	{
		public static List<Node> _nodes = new List<Node>(10000);

		public static void Init()
		{
			Extend(50000);
		}

		public static void Extend(int number)
		{
			for (int i = 0; i < number; i++)
				_nodes.Add(new Node());
		}

		public static void Clear()
		{
			_nodes.Clear();
		}

		public static Node GetNode(Card aMove, Node aParent)
		{
			Node result = null;
			if (_nodes.Count == 0)
				Extend(1000);
			int last = _nodes.Count -1;
			result = _nodes[last];
			_nodes.RemoveAt(last);
			result.Renew(aMove, aParent);
			return result;
		}

		/// <summary>
		/// Release each node only once. A second release would put it in the pool twice, and two
		/// callers could then be handed the same node.
		/// </summary>
		public static void Release(this Node node)
		{
			foreach (var nodePair in node.childNodes)
				Release(nodePair.Value);
			
			node.childNodes.Clear();
			_nodes.Add(node);
		}
	}
}
