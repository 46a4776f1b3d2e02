/*
 * Deals a round in two stages. First it hands out fixed cards from a dealer template chosen by an
 * ID stored in PlayerPrefs. Then it deals the rest from the top of the deck, one card at a time in
 * direction of play starting after the dealer, to any player still short of the hand size.
 * Template cards count toward the total, so the normal deal only fills the gaps.
 * ReturnAllCardsToDeck gathers cards back from won-trick piles and hands.
 */
using System.Collections.Generic;
using UnityEngine;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Deal a given amount of cards per-player until all players have
    /// the required number of cards in hand.
    /// with Cheat: for giving player particular hand of card.
    /// </summary>
    public class CheatClassicDealer : AbstractDealer
    {
        private CardPlayingConfig m_Config;

        public CheatClassicDealer(CardPlayingConfig cardPlayingConfig)
        {
            m_Config = cardPlayingConfig;
        }

        public override void FillPlayersHands(CardGameManager manager)
        {
            Card trumpCard = null;
            // Target number of cards across all hands, e.g. 4 players with 13 cards each gives 52.
            int numberOfCardsToDeal = m_Config.numberOfCardsInHand * manager.Players.Count;
            int totalCardsInHand = 0;

            Dictionary<string, List<CardDealerTemplate>> allTemplates = manager.GetCardDealerTemlates();
            string templateID = string.Empty;
            // PlayerPrefs is read and written only outside simulations.
            if (!manager.IsSimulation)
            {
                // The stored ID is lower-cased before it is used as the dictionary key.
                templateID = PlayerPrefs.GetString("CHEAT_DEALER_TEMPLATE_ID").ToLower();
            }
            List<CardDealerTemplate> templates = null;
            if (allTemplates != null)
            {
                allTemplates.TryGetValue(templateID, out templates);
            }
            if (templates != null && templates.Count > 0)
            {
               
                CardDealerTemplate tempTemplate = null;
                for (int iDex = 0; iDex < templates.Count; ++iDex)
                {
                    tempTemplate = templates[iDex];
                    Hand playerHand = manager.GetPlayerAtIndex(tempTemplate.playerIndex).GetHand();
                    foreach (string cardID in tempTemplate.cardIds)
                    {
                        // Cards named by the template but not in the deck are skipped, e.g. one
                        // already given out by an earlier template entry.
                        if (!manager.Table.Deck.HasCard(cardID))
                        {
                            continue;
                        }

                        Card card = manager.Table.Deck.DrawCard(cardID);
                        if (card != null)
                        {
                            playerHand.AddCard(card);
                            // Template cards count toward the target, so the dealing loop below
                            // stops sooner.
                            ++totalCardsInHand;
                        }
                    }
                }
            }
            
            if (!manager.IsSimulation)
            {
                // Writes null over the stored template ID and saves the change once the template
                // has been applied.
                PlayerPrefs.SetString("CHEAT_DEALER_TEMPLATE_ID", null);
                PlayerPrefs.Save();
            }

            int nextPlayerIndex = manager.RoundData.GetDealer().GetIndex();
            // Stops when the target is reached or as soon as the deck holds exactly one card.
            while (manager.Table.Deck.GetCards().Count != 1
                    && totalCardsInHand < numberOfCardsToDeal)
            {
                // Moves to the next seat, wrapping around: clockwise from seat 3 of 4 goes to 0,
                // and counter-clockwise from 0 goes to 3.
                if (manager.IsDirectionOfPlayClockwise())
                {
                    nextPlayerIndex++;
                    if (nextPlayerIndex >= manager.Players.Count)
                    {
                        nextPlayerIndex = 0;
                    }
                }
                else
                {
                    nextPlayerIndex--;
                    if (nextPlayerIndex < 0)
                    {
                        nextPlayerIndex = manager.Players.Count - 1; // start at the right most player and go left
                    }
                }
                Hand hand = manager.GetPlayerAtIndex(nextPlayerIndex).GetHand();
                // Players already at hand size, such as those given a full template hand, are
                // passed over without drawing.
                if (hand.NumberOfCards < m_Config.numberOfCardsInHand)
                {
                    Card drawnCard = manager.Table.Deck.DrawTopCard();
                    hand.AddCard(drawnCard);
                    ++totalCardsInHand;
                    // Remembers the last card dealt, whose suit becomes trump when the evaluator
                    // sets trump to the final dealt card.
                    trumpCard = drawnCard;
                }
            }

            if (trumpCard != null && manager.GetCurrentCardEvaluator().isTrumpSetToFinalDealtCard)
            {
                manager.RoundData.TrumpSuit = trumpCard.Suit;
            }
        }

        public override void ReturnAllCardsToDeck(CardGameManager manager)
        {
            TrickPlayer currentPlayer = null;
            Pile pile = null;
            Deck deck = null;
            Hand hand = null;

            for (int playerIndex = 0; playerIndex < manager.Players.Count; ++playerIndex)
            {
                currentPlayer = manager.GetPlayerAtIndex(playerIndex);
                pile = currentPlayer.GetWonTricksPile();
                deck = manager.Table.Deck;

                // Return cards to table deck from pile
                deck.AddCardList(pile.GetCards());
                // The pile's cards are added to the deck before the pile is cleared.
                pile.Clear();

                // Return cards to table deck from hand, if they still have cards in their hands
                hand = manager.GetPlayerAtIndex(playerIndex).GetHand();
                if (hand.NumberOfCards > 0)
                {
                    deck.AddCardList(hand.GetCards());
                    hand.Clear();
                }
            }
        }
    }
}
