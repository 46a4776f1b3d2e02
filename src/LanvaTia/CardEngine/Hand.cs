using System.Collections.Generic;

namespace LanvaTia.CardEngine
{
    /// <summary>
    /// The cards a player holds, in the order they were received.
    /// </summary>
    public class Hand
    {
        private List<Card> m_Cards = new List<Card>();

        public int NumberOfCards
        {
            get { return m_Cards.Count; }
        }

        public List<Card> GetCards()
        {
            return m_Cards;
        }

        public Card GetCardAtIndex(int index)
        {
            return m_Cards[index];
        }

        public void AddCard(Card card)
        {
            m_Cards.Add(card);
        }

        public bool RemoveCard(Card card)
        {
            return m_Cards.Remove(card);
        }

        public void Clear()
        {
            m_Cards.Clear();
        }
    }
}
