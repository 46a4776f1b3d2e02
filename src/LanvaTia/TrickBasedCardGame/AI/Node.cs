/*
 * Node of the search tree. Children are keyed by the card played, and each node keeps its move,
 * parent, visit count, Reward and ended flag. Nodes come from NodePool, and Renew resets one for
 * reuse.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
    public class Node
    {
        public Card move;

        public Node parent;
        public bool IsEnded {get; private set;}

        /// <summary>
        /// IsLimited turns true once visits exceed this, at 2001.
        /// </summary>
        public const int Limit = 2000;

        /// <summary>
        /// Starts at 1, so a fresh node already counts one visit.
        /// </summary>
        public int visits = 1;

        public Dictionary<Card, Node> childNodes = new Dictionary<Card, Node>(13);

        public int indexOfPlayer = -1;

        public Reward reward = new Reward();

        public Node()
        {

        }


        /// <summary>
        /// Resets every field for reuse; childNodes is cleared in place and reward is renewed in
        /// place rather than replaced.
        /// </summary>
        public void Renew(Card aMove, Node aParent)
        {
            move = aMove;
            parent = aParent;
            visits = 1;
            childNodes.Clear();
            indexOfPlayer = -1;
            IsEnded = false;

            reward.Renew();
        }

        public Node AddNode(Card card)
        {
            // Dictionary.Add throws if card already has a child, so each card may be added only
            // once per node.
            Node node = NodePool.GetNode(card, this);
            childNodes.Add(card, node);
            return node;
        }

        public bool Contains(Card card)
        {
            return childNodes.ContainsKey(card);
        }

        public Node Child(Card card)
        {
            // Throws KeyNotFoundException when card has no child; check Contains first.
            return childNodes[card];
        }

        public bool IsLimited
        {
            get
            {
                return visits > Limit;
            }
        }

        public string CardID
        {
            get
            {
                return move != null ? move.UniqueID : "ROOT";
            }
        }

        /// <summary>
        /// True for a leaf, or while any child is not yet ended.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                if(childNodes.Count == 0)
                {
                    return true;
                }
                foreach(var child in childNodes)
                {
                    if(!child.Value.IsEnded)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Leaves this node as its parent's only child and sends the others to NodePool; does
        /// nothing at the top or when already alone.
        /// </summary>
        public void RemoveSiblings()
        {
            if(parent!=null && parent.childNodes.Count>1)
            {
                foreach(var child in parent.childNodes)
                {
                    if(child.Value != this)
                    {
                        NodePool.Release(child.Value);
                    }
                }
                parent.childNodes.Clear();
                parent.childNodes.Add(move, this);
            }
                
        }

        public void Ended()
        {
            IsEnded = true;
        }

        public string Info()
        {
            return string.Empty;
        }
    }
}
