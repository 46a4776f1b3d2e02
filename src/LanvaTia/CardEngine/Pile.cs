using System.Collections.Generic;

namespace LanvaTia.CardEngine
{
    /// <summary>
    /// Cards laid down in order, each remembered with the player who laid it (the play area, a won
    /// trick).
    /// </summary>
    public class Pile
    {
        private List<Card> m_Cards = new List<Card>();
        private Dictionary<Card, CardPlayer> m_Players = new Dictionary<Card, CardPlayer>();

        public int NumberOfCards
        {
            get { return m_Cards.Count; }
        }

        public List<Card> GetCards()
        {
            return m_Cards;
        }

        public void AddCard(Card card, CardPlayer player)
        {
            m_Cards.Add(card);
            m_Players[card] = player;
        }

        public CardPlayer GetPlayerForCard(Card card)
        {
            CardPlayer player;
            m_Players.TryGetValue(card, out player);
            return player;
        }

        public void Clear()
        {
            m_Cards.Clear();
            m_Players.Clear();
        }
    }
}
