/*
 * Lets the winning bidder exchange cards with the deck's cards. Handle subscribes to that player's
 * onCardsPassed event and asks for as many cards as the card passer names; the operation completes
 * only in the callback. There the deck's cards are logged as the kitty and the passed cards leave
 * the hand. The remaining deck cards then join the hand, and the list from the deck is refilled
 * with the passed cards. Simulations skip the exchange.
 */
using UnityEngine;
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class WhistPassing : CardGameOperation
    {
        private CardGameManager m_Manager;
        private AbstractCardPasser m_CardPasser;

        public WhistPassing(AbstractCardPasser cardPasser)
        {
            m_CardPasser = cardPasser;
        }

        public override void Handle(CardGameManager manager)
        {
            if (manager.IsSimulation)
            {
                Complete();
                return;
            }
            
            Debug.Log("WhistPassing");
            m_Manager = manager;

            TrickPlayer player = manager.GetPlayerAtIndex(manager.BidManager.playerIndex);
            player.onCardsPassed += PlayerPassedCards;
            player.RequestPassedCards(m_CardPasser.GetNumberOfCardsToPass());
        }

        private void PlayerPassedCards(TrickPlayer player, List<Card> cards)
        {
            player.onCardsPassed -= PlayerPassedCards;
            List<Card> cardsToPass = m_Manager.Table.Deck.GetCards();
            // Logged before any change to the list, so the log holds the deck cards as they were.
            m_Manager.GameLog.CurrentRoundLog.AddKitty(cardsToPass);
            for (int i = 0; i < cards.Count; i++)
            {
                // A passed card that is also in the deck's list is dropped from it, so it is not
                // put back into the hand below.
                cardsToPass.Remove(cards[i]);
            }
            for (int i = 0; i < cards.Count; i++)
            {
                player.GetHand().RemoveCard(cards[i]);
            }
            for (int i = 0; i < cardsToPass.Count; i++)
            {
                player.GetHand().AddCard(cardsToPass[i]);
            }
            cardsToPass.Clear();
            cardsToPass.AddRange(cards);
            Complete();
        }
    }
}
