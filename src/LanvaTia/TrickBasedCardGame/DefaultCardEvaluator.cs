/*
 * Ranks the cards in the play area to find who won the current trick and with which card.
 * DetermineCardValue gives each card a strength and a trump flag. It uses a per-card override if
 * one was set, and otherwise the rank table from the manager's current evaluator config plus
 * trump-specific rank changes. DetermineTrickWinner and GetWinningCard run the same comparison:
 * one returns the owning player's index, the other returns the card.
 */
using System.Collections.Generic;
using CardEngine = LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    public class DefaultCardEvaluator : AbstractCardEvaluator
    {
        public struct CardStrength
        {
            public int strength;
            public bool isTrump;
            public CardStrength(int str, bool trump)
            {
                this.strength = str;
                this.isTrump = trump;
            }
        }

        private CardEvaluatorConfig m_Config;

        /// <summary>
        /// Overrides keyed by card UniqueID. An entry replaces the whole computed value, trump flag
        /// included, so the config is not consulted for that card.
        /// </summary>
        private Dictionary<string, CardStrength> m_CustomCardStrengths = new Dictionary<string, CardStrength>(13);

        public DefaultCardEvaluator(CardEvaluatorConfig config)
        {}

        public override int DetermineTrickWinner(CardGameManager manager)
        {
            List<CardEngine.Card> cards = manager.Table.PlayArea.GetCards();
            // The lead suit is the printed suit of the first card, so the play area must hold at
            // least one card. A card remapped to trump by the config is still compared as trump
            // through DetermineCardValue.
            CardEngine.Suit leadSuit = cards[0].Suit;
            int winningPlayerIndex = -1;
            CardStrength winningCardValue = new CardStrength(-1, false);
            for (int i = 0; i < cards.Count; i++)
            {
                CardStrength cardValue = DetermineCardValue(cards[i], manager);

                // If the winningCard is a trump card and the current card isn't, don't check for strength.    
                if (winningCardValue.isTrump && !cardValue.isTrump)
                    continue;

                bool isLeadSuit = true;
                if (cards[i].Suit != leadSuit)
                {
                    isLeadSuit = false;
                }

                // Off-suit non-trump cards drop to -1, which never exceeds the -1 the winner
                // starts at, so they cannot win.
                if (!isLeadSuit && !cardValue.isTrump)
                    cardValue.strength = -1;

                // A trump beats any non-trump, and otherwise strength decides. Example: a
                // lead-suit 5 beats the initial -1. An off-suit non-trump 8 is cut to -1 and
                // loses. A trump 2 then wins because the holder is not trump. A later lead-suit 7
                // is skipped by the continue above, since the holder is trump.
                if (cardValue.strength > winningCardValue.strength || (!winningCardValue.isTrump && cardValue.isTrump))
                {
                    winningCardValue = cardValue;

                    winningPlayerIndex = manager.GetTrickPlayerForCardPlayer(manager.Table.PlayArea.GetPlayerForCard(cards[i])).GetIndex();
                }
            }

            return winningPlayerIndex;
		}

        public override CardEngine.Card GetWinningCard(CardGameManager manager)
        {
            // Same comparison as DetermineTrickWinner, but it keeps the card's position in the
            // play area instead of its player.
            List<CardEngine.Card> cards = manager.Table.PlayArea.GetCards();
            CardEngine.Suit leadSuit = cards[0].Suit;
            int winningCardIndex = -1;
            CardStrength winningCardValue = new CardStrength(-1, false);
            for (int i = 0; i < cards.Count; i++)
            {
                CardStrength cardValue = DetermineCardValue(cards[i], manager);

                // If the winningCard is a trump card and the current card isn't, don't check for strength.    
                if (winningCardValue.isTrump && !cardValue.isTrump)
                    continue;

                bool isLeadSuit = true;
                if (cards[i].Suit != leadSuit)
                {
                    isLeadSuit = false;
                }

                if (!isLeadSuit && !cardValue.isTrump)
                    cardValue.strength = -1;

                if (cardValue.strength > winningCardValue.strength || (!winningCardValue.isTrump && cardValue.isTrump))
                {
                    winningCardValue = cardValue;

                    winningCardIndex = i;
                }
            }
            
            return cards[winningCardIndex];
        }

        CardStrength DetermineCardValue(CardEngine.Card card, CardGameManager manager)
        {
            // The config is re-read from the manager on every call, so a change of evaluator
            // between tricks takes effect at once.
            m_Config = manager.GetCurrentCardEvaluator();
            CardStrength str = new CardStrength(-1, false);

            // Check for custom strengths
            if (m_CustomCardStrengths.ContainsKey(card.UniqueID))
                return m_CustomCardStrengths[card.UniqueID];

            // Rank value
            int rank = m_Config.rankValues[card.Rank];

            if (m_Config.allowTrump)
            {
                // Trump value
                CardEngine.Suit trumpSuit = manager.RoundData.TrumpSuit;
                if (trumpSuit != null && card.Suit == trumpSuit)
                    str.isTrump = true;

                // A card listed under the current trump suit's name gets the listed rank and
                // counts as trump even when its printed suit differs.
                if (trumpSuit != null && m_Config.trumpBasedValueChanges != null && m_Config.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name) && m_Config.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(card.UniqueID))
                {
                    rank = m_Config.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name][card.UniqueID]; 
                    str.isTrump = true;
                }
            }

            str.strength = rank;

            return str; 
        }

		/// <summary>
		/// The first strength set for a card wins, and later calls for the same id are ignored
		/// until ClearCustomCardStrengths.
		/// </summary>
		public override void SetCustomCardStrength(string uniqueId, int newRank, bool isTrump)
		{
            if (m_CustomCardStrengths.ContainsKey(uniqueId))    // card already has custom strength.
                return;

            m_CustomCardStrengths.Add(uniqueId, new CardStrength(newRank, isTrump));
		}

        public override void ClearCustomCardStrengths()
        {
            m_CustomCardStrengths.Clear();
        }
    }
}
