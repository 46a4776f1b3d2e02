/*
 * Decides euchre bids and which card to pass, using a fixed point score of the AI player's hand.
 * DetermineBid scores each non-pass bid's suit from the held cards. While bidding is unfinished,
 * it adjusts that score for the deck's top card, depending on whether the player is dealer,
 * dealer's partner or neither, and keeps a bid only past a threshold. DetermineCardsToPass ranks
 * cards by suit shortness and low rank and strongly prefers off-trump cards. IsLeftBower supplies
 * the same-colour jack rule used by both.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
    public class EuchreOrderUpAI : BaseCardAI
    {
        /// <summary>
        /// Both fields are set once in the constructor; every decision reads this player's hand and
        /// this game's round data.
        /// </summary>
        private TrickPlayer m_Player;
        private CardGameManager m_CardGame;

        public EuchreOrderUpAI(TrickPlayer player, CardGameManager cardGame) : base()
        {
            this.m_Player = player;
            this.m_CardGame = cardGame;
        }

        public override Bid DetermineBid(List<Bid> availableBids)
        {
            // Check available bids and determine whether we want to raise hand.
            // The available bids are in the form of suits, so we can assume there are
            // only 2 types of bids: 'pass' and 'call trump'.

            Bid defaultBid = availableBids[0];
            // Falls back to the last pass bid in the list, or to the first bid if none passes; the
            // list must hold at least one bid.
            foreach (Bid bid in availableBids)
            {
                if(bid.pass) {
                    defaultBid = bid;
                }
            }

            // Every non-pass bid is scored in list order, and each one that clears its threshold
            // overwrites defaultBid, so the last qualifying bid wins.
            foreach (Bid bid in availableBids)
            {
                if (bid.pass)
                {
                    continue;
                }

                int score = 0;

                List<Card> cardList   = m_Player.GetHand().GetCards();
                Suit      suitToScore = bid.suit;

                // One extra point when the hand, ignoring the left bower, spans exactly two suits.
                if (IsTwoSuited(cardList, suitToScore))
                {
                    score++;
                }

                // Example with hearts as trump and a hand of jack of hearts, ace of hearts, jack
                // of diamonds, ace of spades and nine of clubs: 4 + 3 + 3 (left bower) + 2 + 0 =
                // 12. The hand spans three suits, so it gets no bonus.
                foreach (Card card in cardList)
                {
                    if (card.Suit == suitToScore)
                    {
                        if (card.Rank == 11) // Right Bower
                        {
                            score += 4;
                        }
                        else if (card.Rank == 1) // Ace
                        {
                            score += 3;
                        }
                        else if (card.Rank == 13 || card.Rank == 12) // King or Queen
                        {
                            score += 2;
                        }
                        else if (card.Rank == 10 || card.Rank == 9) // Ten or Nine
                        {
                            score++;
                        }
                    }
                    else
                    {
                        if (IsLeftBower(card, suitToScore)) // Left Bower
                        {
                            score += 3;
                        }
                        else if (card.Rank == 1) // Ace
                        {
                            score += 2;
                        }
                    }
                }
                
                bool isPostBidding = false;

                // Bidding counts as finished once there are at least as many recorded bids as
                // players; until then the deck's top card still affects the score.
                isPostBidding = m_CardGame.RoundData.playersBids.Count >= m_CardGame.Players.Count;

                // Dealer's partner when top deck card is still in play can take a bit of a risk
                if (!isPostBidding)
                {
                    // The top card is scored on rank alone, whatever its suit, on the same scale
                    // as trump cards in hand.
                    Card topDeckCardInMiddle = m_CardGame.Table.Deck.GetTopCard();
                    int cardScore = 0;
                    if (topDeckCardInMiddle.Rank == 11) // Right Bower
                    {
                        cardScore = 4;
                    }
                    else if (topDeckCardInMiddle.Rank == 1) // Ace
                    {
                        cardScore = 3;
                    }
                    else if (topDeckCardInMiddle.Rank == 13 || topDeckCardInMiddle.Rank == 12) // King or Queen
                    {
                        cardScore = 2;
                    }
                    else if (topDeckCardInMiddle.Rank == 10 || topDeckCardInMiddle.Rank == 9) // Ten or Nine
                    {
                        cardScore = 1;
                    }

                    bool isDealersPartner = false;
                    bool isDealer         = false;

                    if (m_CardGame.RoundData.GetDealer() == m_Player.Team.GetPartnerForPlayer(m_Player))
                    {
                        isDealersPartner = true;
                    }
                    else if (m_CardGame.RoundData.GetDealer() == m_Player)
                    {
                        isDealer = true;
                    }

                    // Neither dealer nor partner: the card's value is subtracted. Dealer: it is
                    // added. Dealer's partner: it is added unless the bid is alone, which leaves
                    // the score unchanged. Example: an ace on top (3) turns the 12 above into 9
                    // for a player in neither role.
                    if (!isDealer && !isDealersPartner)
                    {
                        score -= cardScore;
                    }
                    else if (isDealer)
                    {
                        score += cardScore;
                    }
                    else if (isDealersPartner && !bid.alone)
                    {
                        score += cardScore;
                    }
                }

                // Alone bids need more than 10 and other bids more than 7, so a score of exactly 8
                // qualifies only for a partnered bid.
                if (score > 10 && bid.alone)
                {
                    defaultBid = bid;
                }
                else if (score > 7 && !bid.alone)
                {
                    defaultBid = bid;
                }
            }

            return defaultBid;
        }

        /// <summary>
        /// Compares suit names. Only a jack (rank 11) of the other suit of trump's colour counts,
        /// and a trump name outside the four listed returns false.
        /// </summary>
        private bool IsLeftBower(Card card, Suit trumpSuit)
        {
            if (card.Rank != 11)
            {
                return false;
            }

            if (trumpSuit.name == "spades")
            {
                return (card.Suit.name == "clubs");
            }

            if (trumpSuit.name == "clubs")
            {
                return (card.Suit.name == "spades");
            }

            if (trumpSuit.name == "hearts")
            {
                return (card.Suit.name == "diamonds");
            }

            if (trumpSuit.name == "diamonds")
            {
                return (card.Suit.name == "hearts");
            }

            return false;
        }

        /// <summary>
        /// Collects the distinct suits in the hand, skipping the left bower; true only for exactly
        /// two, so a one-suited hand returns false.
        /// </summary>
        private bool IsTwoSuited(List<Card> cards, Suit trumpSuit)
        {
            HashSet<Suit> suitSet = new HashSet<Suit>();
            foreach (Card card in cards)
            {
                if (IsLeftBower(card, trumpSuit))
                {
                    continue;
                }

                suitSet.Add(card.Suit);
            }

            if (suitSet.Count == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a single card whatever numberOfCardsToPass says: the one with the highest
        /// passing value, the first seen on ties. An empty input yields a list holding null.
        /// </summary>
        public override List<Card> DetermineCardsToPass(List<Card> availableCardsToPass, int numberOfCardsToPass)
        {
            float lowestValueCardValue = 0.0f;
            Card lowestValueCard = null;
            foreach (Card c in availableCardsToPass)
            {
                float passingValue = 0.0f;

                // Example: a singleton gives 1 - 0/5 = 1.0, and a card in a three-card suit gives
                // 1 - 2/5 = 0.6.
                float suitLength   = 1.0f - ((CardSetUtils.NumberOfCardsInSetOfSuit(m_Player.GetHand().GetCards(), c.Suit.name) - 1) / 5.0f);

                float valueInSuit = 0.0f;
                if (c.Rank == 1) // 'Ace'
                {
                    valueInSuit = 0.05f;
                }
                else if (c.Rank == 13) // King
                {
                    valueInSuit = 0.1f;
                }
                else if (c.Rank == 12) // Queen
                {
                    valueInSuit = 0.3f;
                }
                else if (c.Rank == 11 && !IsLeftBower(c, m_CardGame.RoundData.TrumpSuit)) // Jack that is not the left bower
                {
                    valueInSuit = 0.0f;
                }
                else if (c.Rank == 11 && IsLeftBower(c, m_CardGame.RoundData.TrumpSuit)) // Left Bower, always pass if guarenteed otherwise prefer to pass other high cards
                {
                    valueInSuit = 0.01f;
                }
                else if (c.Rank == 10)
                {
                    valueInSuit = 0.7f;
                }
                else if (c.Rank == 9)
                {
                    valueInSuit = 1.0f;
                }

                // Lower ranks carry higher values, so short-suited nines and tens are preferred.
                passingValue = suitLength * valueInSuit;

                // Adding 10 puts every off-trump card ahead of any trump card or left bower, whose
                // values stay at most 1.0. Example: a lone off-suit nine scores 11.0, while a
                // trump nine in a two-card suit scores 0.8.
                if ((c.Suit != m_CardGame.RoundData.TrumpSuit) && !IsLeftBower(c, m_CardGame.RoundData.TrumpSuit))
                {
                    passingValue = passingValue + 10.0f;
                }

                // Keeps the card with the highest passing value seen so far.
                if (lowestValueCard == null || passingValue > lowestValueCardValue)
                {
                    lowestValueCard      = c;
                    lowestValueCardValue = passingValue;
                }
            }

            return new List<Card>() { lowestValueCard };
        }
    }
}
