/*
 * Applies the card-playing rules of a trick game: who leads the first and later tricks, whose turn
 * is next, which cards in a hand may be played, and what happens when a card is played.
 * DeterminePlayableCards treats a card listed in the evaluator's trumpBasedValueChanges for the
 * current trump as being of the trump suit. It then filters the hand through custom playability, a
 * required leading card, per-trick restricted cards, follow-suit, and the rule that one suit must
 * be broken before it is led. CardPlayed moves the card to the play area and records when that
 * suit is broken.
 */
using System.Collections.Generic;
using CardEngine = LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    public class DefaultPlayLogic : AbstractPlayLogic
    {
        protected CardPlayingConfig m_Config;
        protected CardEvaluatorConfig m_EvaluatorConfig;
        /// <summary>
        /// Reused by every call to DeterminePlayableCards, which clears and refills it, so a list
        /// returned earlier changes on the next call.
        /// </summary>
        protected List<CardEngine.Card> _playableCards = new List<CardEngine.Card>(13);

        /// <summary>
        /// Per-card playability overrides keyed by UniqueID; only a true value changes the result.
        /// </summary>
        protected Dictionary<string, bool> m_CustomCardPlayability = new Dictionary<string, bool>(13);

        public DefaultPlayLogic(CardPlayingConfig cardPlayingConfig, CardEvaluatorConfig evaluatorConfig)
        {
            m_Config = cardPlayingConfig;
            m_EvaluatorConfig = evaluatorConfig;
        }

        public override int DetermineStartingPlayerForFirstTrick(CardGameManager manager)
        {
            CardPlayingConfig.LeadingPlayerChosen t_LeadingPlayerChosen = m_Config.leadingPlayerChosen;

            // Returns the index of the first player in seat order whose hand holds the configured
            // card. If nobody holds it, or the mode is neither option, the result is -1.
            if (t_LeadingPlayerChosen == CardPlayingConfig.LeadingPlayerChosen.HOLDING_SPECIFIC_CARD)
            {
                string t_LeadingPlayerCardUniqueId = m_Config.leadingPlayerHoldsCard;
                for (int i = 0; i < manager.Players.Count; i++)
                {
                    CardEngine.Hand t_Hand = manager.GetPlayerAtIndex(i).GetHand();
                    List<CardEngine.Card> t_Cards = t_Hand.GetCards();
                    foreach (CardEngine.Card t_Card in t_Cards)
                    {
                        if (t_Card.UniqueID == t_LeadingPlayerCardUniqueId)
                        {
                            return i;
                        }
                    }
                }
            }
            else if (t_LeadingPlayerChosen == CardPlayingConfig.LeadingPlayerChosen.ORDER_OF_PLAY)
            {
                // The first trick is led by the seat after the dealer in the manager's direction
                // of play; for example, dealer 3 of 4 playing clockwise gives a lead from seat 0.
                int t_DealerIndex = manager.Players.IndexOf(manager.RoundData.GetDealer());

                if (manager.IsDirectionOfPlayClockwise())
                {
                    t_DealerIndex += 1;
                    if (t_DealerIndex >= manager.Players.Count)
                        t_DealerIndex = 0;
                }
                else
                {
                    t_DealerIndex -= 1;
                    if (t_DealerIndex < 0)
                        t_DealerIndex = manager.Players.Count - 1;
                }
                return t_DealerIndex;
            }
            return -1;
        }

        public override List<CardEngine.Card> DeterminePlayableCards(CardGameManager manager, TrickPlayer player)
        {
            CardEngine.Suit trumpSuit = manager.RoundData.TrumpSuit;
            _playableCards.Clear();

            bool mustFollowSuit = false;
            CardEngine.Suit leadSuit = null;

            // Following suit applies only once a card has been led. The lead suit is the first
            // card's suit, or trump when that card is remapped to trump.
            if (manager.Table.PlayArea.NumberOfCards > 0 && m_Config.playersMustFollowSuit)
            {
                mustFollowSuit = true;
                leadSuit = manager.Table.PlayArea.GetCards()[0].Suit;

                if (trumpSuit != null && m_EvaluatorConfig.trumpBasedValueChanges != null && m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name) && m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(manager.Table.PlayArea.GetCards()[0].UniqueID))
                    leadSuit = trumpSuit;
            }

            List<CardEngine.Card> cards = manager.Table.PlayArea.GetCards();
            
            bool canFollowSuit = false;
            if (mustFollowSuit)
            {
                // canFollowSuit becomes true when any card's effective suit, using the same trump
                // remapping, matches the lead suit.
                for (int i = 0; i < player.GetHand().NumberOfCards; i++)
                {
                    CardEngine.Card t_Card = player.GetHand().GetCards()[i];

                    CardEngine.Suit t_Suit = t_Card.Suit;
                    if (trumpSuit != null && m_EvaluatorConfig.trumpBasedValueChanges != null && m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name) && m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(t_Card.UniqueID))
                        t_Suit = trumpSuit;

                    if (t_Suit == leadSuit)
                        canFollowSuit = true;
                }
            }

            // *** Restricted Cards ***
            RoundData t_RoundData = manager.RoundData;
            bool t_HasRestrictedCardsForThisTrick = false;

            List<string> t_RestrictedCardUniqueIds = null;
            // trickRestrictedCards maps a trick number to card ids that may not be played in that
            // trick while the player still holds some other card.
            if (m_Config.trickRestrictedCards.ContainsKey(t_RoundData.trickNumber))
            {
                t_HasRestrictedCardsForThisTrick = true;
                t_RestrictedCardUniqueIds = m_Config.trickRestrictedCards[t_RoundData.trickNumber];
            }

            bool t_CanPlayNonRestrictedCard = false;
            if (t_HasRestrictedCardsForThisTrick)
            {
                for (int i = 0; i < player.GetHand().NumberOfCards; i++)
                {
                    CardEngine.Card t_Card = player.GetHand().GetCards()[i];

                    // found a card in the player's hand that can be played
                    if (!t_RestrictedCardUniqueIds.Contains(t_Card.UniqueID))
                    {
                        t_CanPlayNonRestrictedCard = true;
                        break;
                    }
                }
            }
            // *** end Restricted Cards ***

            // *** Can only play restricted cards ***
            bool t_OnlyHasRestrictedSuit = true;
            CardEngine.Suit t_ExplicitSuit = null;
            // Becomes false as soon as two cards in the hand differ in effective suit. An empty or
            // one-suit hand leaves it true, which lets a player holding only the must-break suit
            // lead it.
            for (int i = 0; i < player.GetHand().NumberOfCards; i++)
            {
                CardEngine.Card t_Card = player.GetHand().GetCards()[i];
                CardEngine.Suit t_CardSuit = t_Card.Suit;
                if (trumpSuit != null && m_EvaluatorConfig.trumpBasedValueChanges != null && m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name) && m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(t_Card.UniqueID))
                    t_CardSuit = trumpSuit;

                if (i == 0)
                    t_ExplicitSuit = t_CardSuit;
                else if (t_CardSuit != t_ExplicitSuit)
                {
                    t_OnlyHasRestrictedSuit = false;
                    break;
                }
            }
            // *** end Can only play restricted cards ***

            for (int i = 0; i < player.GetHand().NumberOfCards; i++)
            {
                CardEngine.Card t_Card = player.GetHand().GetCards()[i];
                CardEngine.Suit t_CardSuit = t_Card.Suit;
                if (trumpSuit != null && m_EvaluatorConfig.trumpBasedValueChanges != null && m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name) && m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(t_Card.UniqueID))
                    t_CardSuit = trumpSuit;

                // A card set always playable is added here once and skips the checks below.
                if (m_CustomCardPlayability.ContainsKey(t_Card.UniqueID) && m_CustomCardPlayability[t_Card.UniqueID])
                {
                    _playableCards.Add(t_Card);
                    continue;
                }

                // When leading a trick that has a required leading card, every other card is
                // skipped, so a player without that card gets only custom-playable cards.
                if (cards.Count == 0 && m_Config.specificLeadingCards.ContainsKey(manager.RoundData.trickNumber) && t_Card.UniqueID != m_Config.specificLeadingCards[manager.RoundData.trickNumber])
                    continue;

                // don't allow these cards
                if (t_HasRestrictedCardsForThisTrick && t_CanPlayNonRestrictedCard && t_RestrictedCardUniqueIds.Contains(t_Card.UniqueID))
                    continue;

                // Example: with hearts led, a hand of two hearts and a club offers both hearts;
                // cards of the suit named none are also allowed. If the player cannot follow, the
                // play area is not empty, so the branch below is skipped and every remaining card
                // is added.
                if (mustFollowSuit && canFollowSuit)
                {
                    if (t_CardSuit == leadSuit || t_CardSuit.name == "none")
                        _playableCards.Add(t_Card);
                }
                else if (manager.Table.PlayArea.NumberOfCards == 0 && !manager.RoundData.HasSuitBeenBroken && !string.IsNullOrEmpty(m_Config.suitThatMustBeBroken))
                {
                    // Leading before the configured suit is broken: with hearts unbroken, a hand
                    // of two hearts and three clubs can lead only the clubs, while a hand of five
                    // hearts can lead any of them.
                    bool t_ExplicitSuitEqualsSuitBeingBroken = m_Config.suitThatMustBeBroken == t_CardSuit.name;
                    if (t_ExplicitSuitEqualsSuitBeingBroken && !t_OnlyHasRestrictedSuit)
                    {
                        continue;
                    }
                    else
                        _playableCards.Add(t_Card);
                }
                else
                {
                    _playableCards.Add(t_Card);
                }
            }

            return _playableCards;
        }

		public override void SetLeadingPlayer(CardGameManager manager, TrickCompleteInformation trickCompleteInfo)
		{
			// When winners do not lead, the next trick is led by seat 0.
			if (m_Config.winnerOfTrickLeads == true)
			{
				manager.leadingPlayerIndex = trickCompleteInfo.winningPlayerIndex;
			}
			else
			{
				manager.leadingPlayerIndex = 0;
			}
		}

		public override TrickPlayer GetNextPlayer(CardGameManager manager, TrickPlayer player)
		{
			List<TrickPlayer> t_Players = manager.Players;
			int t_CurrentIndx = player.GetIndex();

			// Turn order follows the config's playIsClockwise, while dealing and the first lead
			// use the manager's IsDirectionOfPlayClockwise.
			if (m_Config.playIsClockwise == true)
			{
				t_CurrentIndx++;
				if (t_CurrentIndx >= t_Players.Count)
					t_CurrentIndx = 0;
			}
			else
			{
				t_CurrentIndx--;
				if (t_CurrentIndx < 0)
					t_CurrentIndx = t_Players.Count - 1;
			}

			return manager.Players[t_CurrentIndx];
		}

		public override void CardPlayed(CardGameManager manager, TrickPlayer player, CardEngine.Card card)
		{
            // card 'broken'
            if (m_Config.suitThatMustBeBroken == card.Suit.name && !manager.RoundData.HasSuitBeenBroken)
                manager.RoundData.cardBeenBroken = card.UniqueID;

            // The card leaves the hand, goes to the play area under this player's card player,
            // then into the trick history. DeterminePlayableCards and the evaluator read the play
            // area's first card as the lead, so cards must be added in play order.
            CardEngine.Hand hand = player.GetHand();
			hand.RemoveCard(card);
			manager.Table.PlayArea.AddCard(card, player.cardPlayer);
            manager.RoundData.AddToTrickHistory(player, card);
        }

        /// <summary>
        /// The first setting for a card wins until ClearCustomPlayabilities; a card set to false
        /// follows the usual rules.
        /// </summary>
        public override void SetCustomPlayabilityOfCard(string uniqueId, bool alwaysPlayable)
        {
            if (m_CustomCardPlayability.ContainsKey(uniqueId))  // card already has custom playability.
                return;

            m_CustomCardPlayability.Add(uniqueId, alwaysPlayable);
        }

		public override void ClearCustomPlayabilities()
		{
            m_CustomCardPlayability.Clear();
		}
    }
}
