using System.Collections.Generic;
using LanvaTia.App.Core;

namespace LanvaTia.CardEngine
{
    /// <summary>
    /// The cards not in play; the top of the deck is the end of the list.
    /// </summary>
    public class Deck
    {
        private List<Card> m_Cards = new List<Card>();

        public bool isEmpty
        {
            get { return m_Cards.Count == 0; }
        }

        public List<Card> GetCards()
        {
            return m_Cards;
        }

        public void AddCard(Card card)
        {
            m_Cards.Add(card);
        }

        public void AddCardList(List<Card> cards)
        {
            m_Cards.AddRange(cards);
        }

        public Card GetCard(string uniqueID)
        {
            return m_Cards.Find(c => c.UniqueID == uniqueID);
        }

        public bool HasCard(string uniqueID)
        {
            return GetCard(uniqueID) != null;
        }

        public bool RemoveCard(Card card)
        {
            return m_Cards.Remove(card);
        }

        public Card GetTopCard()
        {
            return m_Cards[m_Cards.Count - 1];
        }

        public Card DrawTopCard()
        {
            Card card = GetTopCard();
            m_Cards.RemoveAt(m_Cards.Count - 1);
            return card;
        }

        /// <summary>
        /// Takes the card with that id out of the deck and returns it, or null when it isn't there.
        /// </summary>
        public Card DrawCard(string uniqueID)
        {
            Card card = GetCard(uniqueID);
            if (card != null)
            {
                m_Cards.Remove(card);
            }
            return card;
        }

        /// <summary>
        /// False when the card isn't in the deck.
        /// </summary>
        public bool MoveCardToTopOfDeck(string uniqueID)
        {
            Card card = DrawCard(uniqueID);
            if (card != null)
            {
                m_Cards.Add(card);
            }
            return card != null;
        }

        /// <summary>
        /// Fisher-Yates shuffle.
        /// </summary>
        public void Shuffle()
        {
            for (int i = m_Cards.Count - 1; i > 0; i--)
            {
                int j = RNG.Range(0, i + 1);
                Card card = m_Cards[i];
                m_Cards[i] = m_Cards[j];
                m_Cards[j] = card;
            }
        }

        public void Clear()
        {
            m_Cards.Clear();
        }
    }
}
