using System.Collections.Generic;

namespace LanvaTia.CardEngine
{
    /// <summary>
    /// The card engine's part of the manifest: suits and card types by key, card sets that pair
    /// them, and decks made of card sets.
    /// </summary>
    public class CardEngineConfig
    {
        public class CardType
        {
            public int rank;
        }

        /// <summary>
        /// Every card type in every suit of the set; a card's UniqueID is its type key, '_' and
        /// its suit key in capitals (e.g. "Q_SPADES", "BIG_JOKER").
        /// </summary>
        public class CardSet
        {
            public List<string> suits = new List<string>();
            public List<string> cardTypes = new List<string>();
        }

        public Dictionary<string, Suit> suits = new Dictionary<string, Suit>();
        public Dictionary<string, CardType> cardTypes = new Dictionary<string, CardType>();
        public Dictionary<string, CardSet> cardSets = new Dictionary<string, CardSet>();
        /// <summary>
        /// Deck name to the card sets it holds.
        /// </summary>
        public Dictionary<string, List<string>> decks = new Dictionary<string, List<string>>();
    }
}
