/*
 * Holds one game's table: the deck it is handed, a list of new seats and an empty play area. The
 * Setup methods must run before the getters; until then Deck and PlayArea return null and
 * GetPlayerAtIndex throws on the empty list.
 */
using System.Collections.Generic;

namespace LanvaTia.CardEngine
{
    /// <summary>
    /// The deck, the seats and the play area where the current trick lies.
    /// </summary>
    public class CardTable
    {
        private Deck m_Deck;
        private Pile m_PlayArea;
        private List<CardPlayer> m_Players = new List<CardPlayer>();

        public Deck Deck
        {
            get { return m_Deck; }
        }

        public Pile PlayArea
        {
            get { return m_PlayArea; }
        }

        public void SetupDeck(Deck deck)
        {
            m_Deck = deck;
        }

        public void SetupPlayers(int numberOfPlayers)
        {
            // Clearing first means a second call replaces every CardPlayer, and its Hand, with new
            // empty ones.
            m_Players.Clear();
            for (int i = 0; i < numberOfPlayers; i++)
            {
                m_Players.Add(new CardPlayer());
            }
        }

        public void SetupPlayArea()
        {
            m_PlayArea = new Pile();
        }

        public CardPlayer GetPlayerAtIndex(int index)
        {
            return m_Players[index];
        }
    }
}
