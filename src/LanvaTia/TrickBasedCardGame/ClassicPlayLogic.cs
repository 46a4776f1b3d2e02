/*
 * Classic trick-taking play rules: picks who leads the first trick and lists the cards a player
 * may play now. DeterminePlayableCards refills a list field shared with the base class and returns
 * it, so callers see its contents change on the next call. A card counts as the trump suit when
 * the current evaluator's trumpBasedValueChanges entry for the trump suit's name lists its unique
 * ID, whatever its printed suit. Rules apply in priority order: custom playability overrides, a
 * required lead card, per-trick restrictions, then following suit or suit breaking.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    public class ClassicPlayLogic : DefaultPlayLogic
    {
        public ClassicPlayLogic(CardPlayingConfig cardPlayingConfig, CardEvaluatorConfig evaluatorConfig) : base(cardPlayingConfig, evaluatorConfig)
        {
            m_Config = cardPlayingConfig;

        }

        // The factors that determine this are:
        //   1) HOLDING_SPECIFIC_CARD -> leader is the player with the specific card(2 of clubs example)
        //   2) ORDER_OF_PLAY -> leader is the player next to the dealer in the direction of play
        public override int DetermineStartingPlayerForFirstTrick(CardGameManager manager)
        {
            // Only HOLDING_SPECIFIC_CARD and ORDER_OF_PLAY are handled; any other style returns
            // -1.
            switch(m_Config.leadingPlayerChosen)
            {
                case CardPlayingConfig.LeadingPlayerChosen.HOLDING_SPECIFIC_CARD:
                    {
                        // Scans seats from 0 upward and returns the first player whose hand has a
                        // card with this unique ID. If nobody holds it, the case breaks out and
                        // the method returns -1.
                        string uniqueCardID = m_Config.leadingPlayerHoldsCard;

                        Hand playerHand = null;
                        List<Card> cardList = null;
                        Card card = null;
                        for (int playerIndex = 0; playerIndex < manager.Players.Count; ++playerIndex)
                        {
                            playerHand = manager.GetPlayerAtIndex(playerIndex).GetHand();
                            cardList = playerHand.GetCards();

                            for (int cardIndex = 0; cardIndex < cardList.Count; ++cardIndex)
                            {
                                card = cardList[cardIndex];
                                if (card.UniqueID == uniqueCardID)
                                {
                                    return playerIndex;
                                }
                            }
                        }
                    }
                    break;

                case CardPlayingConfig.LeadingPlayerChosen.ORDER_OF_PLAY:
                    // The seat after the dealer in direction of play, e.g. with 4 players and
                    // dealer 0, clockwise gives 1 and counter-clockwise gives 3.
                    int nextPlayerIndex = manager.RoundData.GetDealer().GetIndex();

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
                    return nextPlayerIndex;
            }

            return -1;
        }

        public override List<Card> DeterminePlayableCards(CardGameManager manager, TrickPlayer player)
        {
            Suit trumpSuit = manager.RoundData.TrumpSuit;
            // Refreshed from the manager on each call so the current evaluator's trump table is
            // used.
            m_EvaluatorConfig = manager.GetCurrentCardEvaluator();
            _playableCards.Clear();

            bool mustFollowSuit = false;
            Suit mustFollowSuitSuit = null;

            // Following suit applies only when a card is already on the table and the rules
            // require it; the first card in the play area is the led card.
            if (manager.Table.PlayArea.NumberOfCards > 0 && m_Config.playersMustFollowSuit)
            {
                mustFollowSuit = true;
                mustFollowSuitSuit = manager.Table.PlayArea.GetCards()[0].Suit;

                //If this is a trump based game and the led card is the trump card, override the followed suit.
                if (trumpSuit != null &&
                    m_EvaluatorConfig.trumpBasedValueChanges != null &&
                    m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name) &&
                    m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(manager.Table.PlayArea.GetCards()[0].UniqueID))
                {
                    // A led card listed in the trump table counts as trump, so players must follow
                    // with trump rather than with its printed suit.
                    mustFollowSuitSuit = trumpSuit;
                }
            }

            List<Card> leadingCards = manager.Table.PlayArea.GetCards();

            bool followingSuit = false;
            // Checks whether the player holds at least one card of the suit to follow, after trump
            // remapping. If not, the follow-suit filter below is not applied.
            if (mustFollowSuit)
            {
                for (int cardIndex = 0; cardIndex < player.GetHand().NumberOfCards; ++cardIndex)
                {
                    Card card = player.GetHand().GetCards()[cardIndex];
                    Suit playerSuit = card.Suit;

                    //If this is a trump based game and the card is a trump card, override its suit.
                    if (trumpSuit != null &&
                        m_EvaluatorConfig.trumpBasedValueChanges != null &&
                        m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name) &&
                        m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(card.UniqueID))
                    {
                        playerSuit = trumpSuit;
                    }

                    if (playerSuit == mustFollowSuitSuit)
                    {
                        followingSuit = true;
                    }
                }
            }

            // Looks up the card IDs barred at this trick number.
            RoundData info = manager.RoundData;
            bool hasTrickRestrictions = false;
            List<string> cardsToRestrict = null;
            //Check if there are any cards that can only be played at certain tricks this round.            
            if (m_Config.trickRestrictedCards.ContainsKey(info.trickNumber))
            {
                hasTrickRestrictions = true;
                cardsToRestrict = m_Config.trickRestrictedCards[info.trickNumber];
            }

            // Restricted cards are barred only if the player has at least one other card; a hand
            // made entirely of restricted cards keeps them all playable.
            bool hasUnrestrictedCard = false;
            if (hasTrickRestrictions)
            {
                for (int cardIndex = 0; cardIndex < player.GetHand().NumberOfCards; ++cardIndex)
                {
                    Card card = player.GetHand().GetCards()[cardIndex];
                    if(!cardsToRestrict.Contains(card.UniqueID))
                    {
                        hasUnrestrictedCard = true;
                        break;
                    }
                }
            }

            // True when every card shares one effective suit after trump remapping, and also true
            // for an empty hand. It lets a player holding only the unbroken suit still lead it.
            bool handIsSingleSuit = true;
            Suit firstSuit = null;
            Card candidateCard;
            for (int cardIndex = 0; cardIndex < player.GetHand().NumberOfCards; ++cardIndex)
            {
                candidateCard = player.GetHand().GetCards()[cardIndex];
                Suit candidateCardSuit = candidateCard.Suit;

                if (trumpSuit != null && 
                    m_EvaluatorConfig.trumpBasedValueChanges != null && 
                    m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name) 
                    && m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(candidateCard.UniqueID))
                {
                    candidateCardSuit = trumpSuit;
                }

                if (cardIndex == 0)
                {
                    firstSuit = candidateCardSuit;
                }
                else if (candidateCardSuit != firstSuit)
                {
                    handIsSingleSuit = false;
                    break;
                }
            }

            Card handCard;
            for (int cardIndex = 0; cardIndex < player.GetHand().NumberOfCards; ++cardIndex)
            {
                handCard = player.GetHand().GetCards()[cardIndex];
                Suit candidateCardSuit = handCard.Suit;

                if (trumpSuit != null 
                    && m_EvaluatorConfig.trumpBasedValueChanges != null
                    && m_EvaluatorConfig.trumpBasedValueChanges.ContainsKey(manager.RoundData.TrumpSuit.name) 
                    && m_EvaluatorConfig.trumpBasedValueChanges[manager.RoundData.TrumpSuit.name].ContainsKey(handCard.UniqueID))
                {
                    candidateCardSuit = trumpSuit;
                }

                //This card is a card the DealLogic wants to enforce as playable through the use of
                //CustomCardPlayability overrides.
                if (m_CustomCardPlayability.ContainsKey(handCard.UniqueID) && m_CustomCardPlayability[handCard.UniqueID])
                {
                    // Custom playability overrides win over every rule below.
                    _playableCards.Add(handCard);
                    continue;
                }

                //There are card(s) the leader MUST lead, and this card is not the correct card to lead
                if (leadingCards.Count == 0 && m_Config.specificLeadingCards.ContainsKey(manager.RoundData.trickNumber) &&
                   handCard.UniqueID != m_Config.specificLeadingCards[manager.RoundData.trickNumber])
                {
                    // When leading a trick that names a required lead card, every other card is
                    // skipped.
                    continue;
                }

                //This is a trick related restriction, and it has a card that cannot be played at this trick
                if(hasTrickRestrictions && hasUnrestrictedCard && cardsToRestrict.Contains(handCard.UniqueID))
                {
                    continue;
                }

                // When the player can follow, only cards of the effective suit to follow, or of a
                // suit named "none", are playable.
                if (mustFollowSuit && followingSuit)
                {
                    if (candidateCardSuit == mustFollowSuitSuit || candidateCardSuit.name == "none")
                    {
                        _playableCards.Add(handCard);
                    }
                }
                else if (manager.Table.PlayArea.NumberOfCards == 0 &&
                        !manager.RoundData.HasSuitBeenBroken &&
                        !string.IsNullOrEmpty(m_Config.suitThatMustBeBroken))
                {
                    // When leading before the configured suit is broken, that suit is held back
                    // unless the player has nothing else. E.g. with hearts to be broken and a hand
                    // of only hearts, hearts may be led.
                    if (m_Config.suitThatMustBeBroken == candidateCardSuit.name && !handIsSingleSuit)
                    {
                        continue;
                    }

                    _playableCards.Add(handCard);
                }
                else
                {
                    // Otherwise, such as when the player cannot follow suit, every remaining card
                    // is playable.
                    _playableCards.Add(handCard);
                }
            }

            return _playableCards;
        }
    }
}
