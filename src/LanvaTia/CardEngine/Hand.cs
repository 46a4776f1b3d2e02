using System.Collections.Generic;

namespace LanvaTia.CardEngine
{
    /// <summary>
    /// The cards a player holds, in the order they were received.
    /// </summary>
    public class Hand
    {
        private List<Card> m_Cards = new List<Card>();

        public delegate void HandContentsChangedDelegate();

        /// <summary>
        /// Raised after each card added or removed and after Clear.
        /// </summary>
        public HandContentsChangedDelegate onHandContentsChanged;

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
            Changed();
        }

        public bool RemoveCard(Card card)
        {
            bool removed = m_Cards.Remove(card);
            Changed();
            return removed;
        }

        public void Clear()
        {
            m_Cards.Clear();
            Changed();
        }

        private void Changed()
        {
            if (onHandContentsChanged != null)
            {
                onHandContentsChanged();
            }
        }
    }
}
