/*
 * Asks the dealer to give one card back to the deck and finishes only once that card arrives
 * through the dealer's onCardsPassed event. The operation completes at once, with no swap, in
 * three cases: in simulations, when the dealer is at index 0 and the partner's chosen bid is
 * alone, and when the bid count exceeds the player count. Handle keeps the manager so the callback
 * can reach the deck.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class TopCardSwap : CardGameOperation
    {
        private const int numberOfCardsToSwap = 1;
        
        private CardGameManager m_Manager;

        public TopCardSwap()
        {
        }

        public override void Handle(CardGameManager manager)
        {
            if (manager.IsSimulation)
            {
                Complete();
                return;
            }
            
            m_Manager = manager;

            var dealer = m_Manager.RoundData.GetDealer();
            
            Debug.Log(" ---- TopCardSwap --- Index : " + dealer.GetIndex());
            
            bool swap = false;

            if (dealer.GetIndex() == 0 && dealer.Team.GetPartnerForPlayer(dealer).ChoseBid.alone)
            {
                Complete();
                return;
            }

            // Example with four players: up to four bids leads to a swap, and a fifth bid means no
            // swap.
            if (m_Manager.RoundData.numberOfTimesAPlayerHasBid <= manager.Players.Count)
            {
                swap = true;
            }

            if (swap)
            {
                dealer.onCardsPassed += PlayerPassedCards;
                dealer.RequestPassedCards(numberOfCardsToSwap);
            }
            else
            {
                Complete();
            }
        }

        private void PlayerPassedCards(TrickPlayer player, List<Card> cards)
        {
            // A wrong number of cards is ignored and the handler stays subscribed, so the
            // operation stays open until a one-card answer arrives.
            if (cards.Count != numberOfCardsToSwap)
            {
                return;
            }

            Debug.Log("Index: " + player.GetIndex() + " --- CardRank: " + cards[0].Rank + " --- CardSuit: " + cards[0].Suit.name);
            
            // Unsubscribing before Complete keeps a later pass by the same player from reaching
            // this operation again.
            player.onCardsPassed -= PlayerPassedCards;
            m_Manager.Table.Deck.AddCardList(cards);
            for (int i = 0; i < cards.Count; i++)
            {
                player.GetHand().RemoveCard(cards[i]);
            }
            Complete();
        }
    }
}
