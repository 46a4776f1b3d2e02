/*
 * Waits for the round's dealer to supply a card, then draws the deck's top card, makes the
 * supplied card's suit trump and puts that card in the player's hand before completing. Handle
 * must run first so that the callback can reach the manager.
 */
using UnityEngine;

using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class AddLastCard : CardGameOperation
    {
        private CardGameManager m_Manager;

        public override void Handle(CardGameManager manager)
        {
            m_Manager = manager;
            // Subscribing before asking for input means a dealer that answers at once still
            // reaches OnAddLastCard.
            m_Manager.RoundData.GetDealer().onAddLastCardDelegate += OnAddLastCard;
            m_Manager.RoundData.GetDealer().onInputRequired(TrickPlayer.InputType.ADD_LAST_CARD);
        }

        private void OnAddLastCard(TrickPlayer player, Card card)
        {
            m_Manager.RoundData.GetDealer().onAddLastCardDelegate -= OnAddLastCard;
            //This replicate the TrumpSelection.
            m_Manager.Table.Deck.DrawTopCard();
            m_Manager.RoundData.TrumpSuit = card.Suit;
            player.GetHand().AddCard(card);
            Complete();
        }
    }
}
