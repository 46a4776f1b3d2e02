/*
 * Supplies the Whist play rules. The first trick is led by the seat in the bid manager,
 * DeterminePlayableCards filters a hand, and CardPlayed moves a card from hand to play area while
 * tracking trump and the suit that must be broken. Throughout, a card listed under the current
 * trump in trumpBasedValueChanges counts as the trump suit, as in WhistCardEvaluator. The filter
 * applies, in order, custom playability, a required leading card for the trick, per-trick
 * restricted cards, following suit, and the must-break rule for leads.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;
using LanvaTia;

namespace LanvaTia.TrickBasedCardGame
{
    public class WhistPlayLogic : DefaultPlayLogic
    {
        public WhistPlayLogic(CardPlayingConfig cardPlayingConfig, CardEvaluatorConfig evaluatorConfig) : base(cardPlayingConfig, evaluatorConfig)
        {
            m_Config = cardPlayingConfig;
        }

        public override int DetermineStartingPlayerForFirstTrick(CardGameManager manager)
        {
            // The seat held in the bid manager's playerIndex leads the first trick.
            return manager.BidManager.playerIndex;
        }

        public override List<Card> DeterminePlayableCards(CardGameManager manager, TrickPlayer player)
        {
            Suit trumpSuit = manager.RoundData.TrumpSuit;
            m_EvaluatorConfig = manager.GetCurrentCardEvaluator();
            List<Card> playableCards = new List<Card>();
            bool mustFollowSuit = false;
            Suit cardsSuit = null;
            // Following suit applies only once a card is on the table and the config demands it.
            // The suit to follow comes from the first card played.
            if (manager.Table.PlayArea.NumberOfCards > 0 && m_Config.playersMustFollowSuit)
            {
                mustFollowSuit = true;
                cardsSuit = manager.Table.PlayArea.GetCards()[0].Suit;
                // If the led card is listed under the current trump, the suit to follow becomes
                // trump. Example: with hearts as trump and a listed card of another suit led,
                // players must follow with hearts.
                if (trumpSuit != null && m_EvaluatorConfig.trumpBasedValueChanges != null)
                {
                    if (m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name))
                    {
                        if (m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(manager.Table.PlayArea.GetCards()[0].UniqueID))
                        {
                            cardsSuit = trumpSuit;
                        }
                    }
                }
            }
            List<Card> playAreaCards = manager.Table.PlayArea.GetCards();

            bool currentPlayerCanFollowSuit = false;
            Card currentCard = null;
            Suit currentCardSuit = null;
            if (mustFollowSuit)
            {
                // Sets currentPlayerCanFollowSuit when any card in hand, with listed cards counted
                // as trump, matches the suit to follow.
                for (int i = 0; i < player.GetHand().NumberOfCards; i++)
                {
                    currentCard = player.GetHand().GetCards()[i];
                    currentCardSuit = currentCard.Suit;

                    if (trumpSuit != null && m_EvaluatorConfig.trumpBasedValueChanges != null)
                    {
                        if (m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name))
                        {
                            if (m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(currentCard.UniqueID))
                            {
                                currentCardSuit = trumpSuit;
                            }
                        }
                    }

                    if (currentCardSuit == cardsSuit)
                    {
                        currentPlayerCanFollowSuit = true;
                    }
                }
            }

            // Check for card restriction
            RoundData roundData = manager.RoundData;
            bool restrictTrick = false;
            List<string> restrictedCardForTrick = null;
            // Restrictions are keyed by trick number and list the card UniqueIDs that are barred
            // in that trick.
            if (m_Config.trickRestrictedCards.ContainsKey(roundData.trickNumber))
            {
                restrictTrick = true;
                restrictedCardForTrick = m_Config.trickRestrictedCards[roundData.trickNumber];
            }

            // Just in case the whole hand is restricted
            bool foundAlternativeCard = false;
            // Checks whether the hand has at least one unrestricted card. If it has none,
            // restricted cards stay playable, so this rule alone doesn't empty a fully restricted
            // hand.
            if (restrictTrick)
            {
                for (int i = 0; i < player.GetHand().NumberOfCards; ++i)
                {
                    currentCard = player.GetHand().GetCards()[i];

                    if (!restrictedCardForTrick.Contains(currentCard.UniqueID))
                    {
                        foundAlternativeCard = true;
                        break;
                    }
                }
            }

            // True when every card in hand has the same effective suit. An empty or one-card hand
            // counts as all the same.
            bool allCardsAreTheSame = true;
            Suit previousSuit = null;
            for (int i = 0; i < player.GetHand().NumberOfCards; ++i)
            {
                currentCard = player.GetHand().GetCards()[i];
                currentCardSuit = currentCard.Suit;
                if (trumpSuit != null && m_EvaluatorConfig.trumpBasedValueChanges != null)
                {
                    if (m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name))
                    {
                        if (m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(currentCard.UniqueID))
                        {
                            currentCardSuit = trumpSuit;
                        }
                    }
                }
                if (i == 0)
                {
                    previousSuit = currentCardSuit;
                }
                else
                {
                    if (currentCardSuit != previousSuit)
                    {
                        allCardsAreTheSame = false;
                        break;
                    }
                }
            }

            for (int i = 0; i < player.GetHand().NumberOfCards; i++)
            {
                currentCard = player.GetHand().GetCards()[i];

                currentCardSuit = currentCard.Suit;

                if (trumpSuit != null && m_EvaluatorConfig.trumpBasedValueChanges != null)
                {
                    if (m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name))
                    {
                        if (m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(currentCard.UniqueID))
                        {
                            currentCardSuit = trumpSuit;
                        }
                    }
                }

                // Check if card has been singled out as playable for specific reasons (i.e. Benny)
                if (m_CustomCardPlayability.ContainsKey(currentCard.UniqueID) && m_CustomCardPlayability[currentCard.UniqueID])
                {
                    playableCards.Add(currentCard);
                    // The continue skips every later rule, so a card marked playable here bypasses
                    // the lead, restriction and follow-suit checks.
                    continue;
                }

                // When leading a trick that has a required leading card, only that card's UniqueID
                // passes, and every other card is skipped.
                if (playAreaCards.Count == 0)
                {
                    if (m_Config.specificLeadingCards.ContainsKey(manager.RoundData.trickNumber))
                    {
                        if (currentCard.UniqueID != m_Config.specificLeadingCards[manager.RoundData.trickNumber])
                        {
                            continue;
                        }
                    }
                }

                // Ignore restricted card if needed
                if (restrictTrick && foundAlternativeCard)
                {
                    if (restrictedCardForTrick.Contains(currentCard.UniqueID))
                    {
                        continue;
                    }
                }

                // A player who can follow must play the suit led or a joker-suit card. A player
                // who can't follow falls through to the lead rules below.
                if (mustFollowSuit && currentPlayerCanFollowSuit)
                {
                    if (currentCardSuit == cardsSuit || SuitChecker.IsJokerSuit(currentCardSuit.name))
                    {
                        playableCards.Add(currentCard);
                    }
                }
                else
                {
                    // Example: the must-break suit is set and not yet broken. A leader holding
                    // that suit and other suits can't lead it, but a hand made up only of that
                    // suit can.
                    if (manager.Table.PlayArea.NumberOfCards == 0 && !manager.RoundData.HasSuitBeenBroken && !string.IsNullOrEmpty(m_Config.suitThatMustBeBroken))
                    {
                        // Player is trying to lead with the suit that needs to be broken first
                        if (m_Config.suitThatMustBeBroken == currentCardSuit.name && !allCardsAreTheSame)
                        {
                            continue;
                        }

                        playableCards.Add(currentCard);
                    }
                    else
                    {
                        // When not leading, or when no must-break rule applies, any card that
                        // passed the filters above is playable.
                        playableCards.Add(currentCard);
                    }
                }
            }

            return playableCards;
        }

        public override void CardPlayed(CardGameManager manager, TrickPlayer player, Card card)
        {
            // Only the first card of the must-break suit played while the suit is still unbroken
            // is stored in cardBeenBroken.
            if (m_Config.suitThatMustBeBroken == card.Suit.name)
            {
                if (manager.RoundData.HasSuitBeenBroken == false)
                {
                    manager.RoundData.cardBeenBroken = card.UniqueID;
                }
            }
            // Trump detection sees the card before it leaves the hand and reaches the play area.
            manager.DetectTrumpSuitPerTrick(card);
            Hand hand = player.GetHand();
            hand.RemoveCard(card);
            // The card is placed with the player's cardPlayer, which WhistCardEvaluator uses to
            // map the winning card back to a seat.
            manager.Table.PlayArea.AddCard(card, player.cardPlayer);
            manager.RoundData.AddToTrickHistory(player, card);
        }
    }
}
