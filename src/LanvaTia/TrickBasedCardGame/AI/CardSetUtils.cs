/*
 * Linear scans over a list of cards: the first two stop at the first match and report whether one
 * exists, and the last counts the cards of a suit. Each returns false or 0 for an empty list.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
    /// <summary>
    /// Queries over a list of cards.
    /// </summary>
    public static class CardSetUtils
    {
        public static bool DoesSetIncludeCard(List<Card> cardSet, string uniqueID)
        {
            for (int index = 0; index < cardSet.Count; index++)
            {
                if (cardSet[index].UniqueID == uniqueID)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool DoesCardSetIncludeRankAndSuit(List<Card> cardSet, int rank, Suit suit)
        {
            for (int index = 0; index < cardSet.Count; index++)
            {
                // A card matches only when both its rank and its Suit equal the ones given.
                if (cardSet[index].Rank == rank && cardSet[index].Suit == suit)
                {
                    return true;
                }
            }
            return false;
        }

        public static int NumberOfCardsInSetOfSuit(List<Card> cardSet, string suit)
        {
            int numberOfCards = 0;
            for (int index = 0; index < cardSet.Count; index++)
            {
                // Compares the suit's name string, case-sensitively, rather than the Suit itself,
                // so "Spades" and "spades" differ.
                if (cardSet[index].Suit.name == suit)
                {
                    numberOfCards++;
                }
            }
            return numberOfCards;
        }
    }
}
