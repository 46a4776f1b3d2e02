using System.Collections.Generic;

namespace LanvaTia.CardEngine
{
    public static class DeckBuilder
    {
        /// <summary>
        /// Builds one card for each type and suit of each set of the deck; the cards share the
        /// configured Suit objects, so suits compare by reference.
        /// </summary>
        public static Deck BuildDeck(Dictionary<string, Suit> suits,
            Dictionary<string, CardEngineConfig.CardType> cardTypes,
            Dictionary<string, CardEngineConfig.CardSet> cardSets,
            List<string> deckSets)
        {
            Deck deck = new Deck();
            foreach (string setName in deckSets)
            {
                CardEngineConfig.CardSet cardSet = cardSets[setName];
                foreach (string suitName in cardSet.suits)
                {
                    Suit suit = suits[suitName];
                    foreach (string typeName in cardSet.cardTypes)
                    {
                        string uniqueID = typeName + "_" + suitName.ToUpperInvariant();
                        deck.AddCard(new Card(cardTypes[typeName].rank, suit, uniqueID));
                    }
                }
            }
            return deck;
        }
    }
}
