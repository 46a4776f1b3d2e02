/*
 * Decides which card wins the trick in the play area and which player played it.
 * DetermineCardValue turns each card into a strength and a trump flag. It uses a custom override
 * if one was set, or else the config's rank value, with trump status taken from the round's trump
 * suit and the per-trump value changes. The winner methods walk the played cards in order. The
 * first trump beats any non-trump, and a later trump needs a higher strength. A non-trump counts
 * only if it follows the led suit and beats the current best.
 */
using System.Collections.Generic;
using UnityEngine;

using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    public class WhistCardEvaluator : AbstractCardEvaluator
    {
        /// <summary>
        /// Pairs a card's numeric strength with whether it counts as trump. The winner methods
        /// compare strengths only between cards of the same trump status.
        /// </summary>
        public struct CardStrength
        {
            public int strength;
            public bool isTrump;

            public CardStrength(int str, bool trump)
            {
                strength = str;
                isTrump = trump;
            }

            public override string ToString()
            {
                return string.Format("[CardStrength] - strength: " + strength + " -- isTrump: " + isTrump);
            }
        }

        private CardEvaluatorConfig m_Config;
        /// <summary>
        /// Overrides keyed by card UniqueID. They bypass the config entirely, and the first value
        /// set for an ID stays until ClearCustomCardStrengths.
        /// </summary>
        private Dictionary<string, CardStrength> m_CustomCardStrengths = new Dictionary<string, CardStrength>();

        public override int DetermineTrickWinner(CardGameManager manager)
        {
            List<Card> cards = manager.Table.PlayArea.GetCards();
            // The first card played sets the led suit, so the play area must hold at least one
            // card.
            Suit leadingSuit = cards[0].Suit;
            int cardIndex = -1;
            // Any led-suit card with a strength above -2 replaces this starting value, so the led
            // card normally becomes the first provisional winner.
            CardStrength trickWinnerStrength = new CardStrength(-2, false);
            for (int i = 0; i < cards.Count; i++)
            {
                CardStrength cardStrength = DetermineCardValue(cards[i], manager);
                // Example: hearts are trump and the cards played are the 10 of spades, the ace of
                // spades and the 2 of hearts. If the config ranks the ace above the 10, the ace
                // replaces the 10, and then the 2 wins because it is the first trump.
                if (trickWinnerStrength.isTrump)
                {
                    if (cardStrength.isTrump)
                    {
                        if (cardStrength.strength > trickWinnerStrength.strength)
                        {
                            trickWinnerStrength = cardStrength;
                            cardIndex = i;
                        }
                    }
                }
                else
                {
                    if (cardStrength.isTrump)
                    {
                        trickWinnerStrength = cardStrength;
                        cardIndex = i;
                    }
                    else
                    {
                        if (cards[i].Suit == leadingSuit)
                        {
                            if (cardStrength.strength > trickWinnerStrength.strength)
                            {
                                trickWinnerStrength = cardStrength;
                                cardIndex = i;
                            }
                        }
                    }
                }
            }

            // Maps the winning card back to the card player who placed it, then to that player's
            // trick seat index.
            TrickPlayer trickPlayer = manager.GetTrickPlayerForCardPlayer(manager.Table.PlayArea.GetPlayerForCard(cards[cardIndex]));

            return trickPlayer.GetIndex();
        }

        public override Card GetWinningCard(CardGameManager manager)
        {
            List<Card> cards = manager.Table.PlayArea.GetCards();
            Suit leadingSuit = cards[0].Suit;
            int winningCardIndex = -1;
            // Follows the same walk as DetermineTrickWinner but returns the winning card itself.
            CardStrength trickWinnerStrength = new CardStrength(-1, false);
            for (int i = 0; i < cards.Count; i++)
            {
                CardStrength cardStrength = DetermineCardValue(cards[i], manager);
                if (trickWinnerStrength.isTrump)
                {
                    if (cardStrength.isTrump)
                    {
                        if (cardStrength.strength > trickWinnerStrength.strength)
                        {
                            trickWinnerStrength = cardStrength;
                            winningCardIndex = i;
                        }
                    }
                }
                else
                {
                    if (cardStrength.isTrump)
                    {
                        trickWinnerStrength = cardStrength;
                        winningCardIndex = i;
                    }
                    else
                    {
                        if (cards[i].Suit == leadingSuit && cardStrength.strength > trickWinnerStrength.strength)
                        {
                            trickWinnerStrength = cardStrength;
                            winningCardIndex = i;
                        }
                    }
                }
            }

            return cards[winningCardIndex];
        }

        private CardStrength DetermineCardValue(Card card, CardGameManager manager)
        {
            // The config is fetched again on every call, so a change of evaluator in the manager
            // takes effect from the next card.
            m_Config = manager.GetCurrentCardEvaluator();
            CardStrength cardStrength = new CardStrength(-1, false);
            // A custom strength returns before any trump logic, so its isTrump flag holds even if
            // the card's suit is trump.
            if (m_CustomCardStrengths.ContainsKey(card.UniqueID))
            {
                return (m_CustomCardStrengths[card.UniqueID]);
            }
            // Every rank in play needs a value in rankValues for this lookup.
            int rankValue = m_Config.rankValues[card.Rank];
            if (m_Config.allowTrump)
            {
                Suit trumpSuit = manager.RoundData.TrumpSuit;
                if (trumpSuit != null)
                {
                    if (card.Suit == trumpSuit)
                    {
                        cardStrength.isTrump = true;
                    }
                }
                
                // Check if it's supposed to change base on different trump
                if (trumpSuit != null && m_Config.trumpBasedValueChanges != null)
                {
                    // A per-trump change replaces the rank value and also marks the card as trump,
                    // so a card listed under the current trump's name acts as trump whatever its
                    // own suit.
                    if (m_Config.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name))
                    {
                        if (m_Config.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(card.UniqueID))
                        {
                            rankValue = m_Config.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name][card.UniqueID];
                            cardStrength.isTrump = true;
                        }
                    }
                }
            }

            cardStrength.strength = rankValue;
            return cardStrength;
        }

        public override void SetCustomCardStrength(string uniqueId, int newRank, bool isTrump)
        {
            // A second call for the same ID is ignored rather than replacing the earlier strength.
            if (m_CustomCardStrengths.ContainsKey(uniqueId))
            {
                return;
            }
            
            m_CustomCardStrengths.Add(uniqueId, new CardStrength(newRank, isTrump));
        }

        public override void ClearCustomCardStrengths()
        {
            m_CustomCardStrengths.Clear();
        }
    }
}
