/*
 * Returns every player's cards to the deck through AddCardList, empties each hand and completes.
 * It runs in simulations too.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class ReDeal : CardGameOperation
    {
        public override void Handle(CardGameManager manager)
        {
            Debug.Log("ReDeal");
            for (int i = 0; i < manager.Players.Count; ++i)
            {
                var hand = manager.Players[i].GetHand();
                manager.Table.Deck.AddCardList(hand.GetCards());
                hand.Clear();
            }

            Complete();
        }
    }
}
