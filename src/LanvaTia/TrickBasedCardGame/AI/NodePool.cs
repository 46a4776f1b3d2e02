using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	/// <summary>
	/// Shared pool of search-tree nodes, reused between searches to avoid allocating one per visit.
	/// </summary>
	public static class NodePool
	{
		public static List<Node> _nodesV1 = new List<Node>(10000);

		public static void Init()
		{
			Extend(50000);
		}

		public static void Extend(int number)
		{
			for (int i = 0; i < number; i++)
				_nodesV1.Add(new Node());
		}

		public static void Clear()
		{
			_nodesV1.Clear();
		}

		/// <summary>
		/// Takes from the end so removal is O(1); an empty pool grows by 1000 instead of failing.
		/// </summary>
		public static Node GetNode(Card aMove, Node aParent)
		{
			Node result = null;
			if (_nodesV1.Count == 0)
				Extend(1000);
			int last = _nodesV1.Count -1;
			result = _nodesV1[last];
			_nodesV1.RemoveAt(last);
			result.Renew(aMove, aParent);
			return result;
		}

		/// <summary>
		/// Returns the whole subtree to the pool; a released node must not stay referenced by any
		/// parent.
		/// </summary>
		public static void Release(this Node node)
		{
			foreach (var nodePair in node.childNodes)
				Release(nodePair.Value);
			
			node.childNodes.Clear();
			_nodesV1.Add(node);
		}
	}
}
