/*
 * Deals cards one at a time from the top of the table deck, starting with the player after the
 * dealer and going round in direction of play. It stops when the hands hold the configured total
 * or when the deck is down to one card. The last card dealt can set the round's trump suit.
 * ReturnAllCardsToDeck moves every player's won-trick pile and remaining hand back into the table
 * deck.
 */
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Deal a given amount of cards per-player until all players have
    /// the required number of cards in hand.
    /// </summary>
    public class ClassicDealer : AbstractDealer
    {
        private CardPlayingConfig m_Config;

        public ClassicDealer(CardPlayingConfig cardPlayingConfig)
        {
            m_Config = cardPlayingConfig;
        }

        public override void FillPlayersHands(CardGameManager manager)
        {
            Card trumpCard = null;
            int numberOfCardsToDeal = m_Config.numberOfCardsInHand * manager.Players.Count;
            int totalCardsInHand = 0;
            // Starts at the dealer, but the loop advances before each draw, so the dealer's
            // neighbour gets the first card. E.g. with 4 players, dealer 1 and clockwise play,
            // cards go to 2, 3, 0, 1, 2 and so on.
            int nextPlayerIndex = manager.RoundData.GetDealer().GetIndex();

            // Each pass deals one card with no per-hand check, so the round-robin order alone
            // spreads the cards evenly.
            while (manager.Table.Deck.GetCards().Count != 1
                    && totalCardsInHand < numberOfCardsToDeal)
            {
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

                Card drawnCard = manager.Table.Deck.DrawTopCard();
                manager.GetPlayerAtIndex(nextPlayerIndex).GetHand().AddCard(drawnCard);
                trumpCard = drawnCard;
                ++totalCardsInHand;
            }

            // Only the suit of the final card dealt is used, and only when the current evaluator
            // sets trump that way.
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
