using System;

namespace LanvaTia.CardEngine
{
    /// <summary>
    /// One card of the deck. Each card exists once per table, so cards are compared by reference;
    /// UniqueID names it across saves (e.g. "Q_SPADES").
    /// </summary>
    [Serializable]
    public class Card
    {
        private int m_Rank;
        private Suit m_Suit;
        private string m_UniqueID;

        public Card(int rank, Suit suit, string uniqueID)
        {
            m_Rank = rank;
            m_Suit = suit;
            m_UniqueID = uniqueID;
        }

        public int Rank
        {
            get { return m_Rank; }
        }

        public Suit Suit
        {
            get { return m_Suit; }
        }

        public string UniqueID
        {
            get { return m_UniqueID; }
        }

        public override string ToString()
        {
            return m_UniqueID;
        }
    }
}
