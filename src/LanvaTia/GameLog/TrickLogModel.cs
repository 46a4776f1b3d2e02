/*
 * Holds one trick for the game log: who led, who won, and the card each seat played, printed as
 * text by PrintLog.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.GameLog
{
    public class TrickLogModel
    {
        private int _indexLeadTrick;
        private int _indexWonTrick;
        /// <summary>
        /// Keyed by player index; 4 is only the starting capacity, not a limit.
        /// </summary>
        private Dictionary<int, Card> _listCardPlay = new Dictionary<int, Card>(4);

        public TrickLogModel()
        {
            // -1 marks a value not yet set, and PrintLog shows it as -1.
            _indexLeadTrick = -1;
            _indexWonTrick = -1;
        }

        public int IndexLeadTrick
        {
            get { return _indexLeadTrick; }
            set { _indexLeadTrick = value; }
        }

        public int IndexWonTrick
        {
            get { return _indexWonTrick; }
            set { _indexWonTrick = value; }
        }

        public void LogCardPlay(int indexPlayer, Card card)
        {
            // Stores a new Card built from the played card's rank, suit and ID, so the log holds
            // its own Card object. A second play by the same index replaces the first.
            Card cloneCard = new Card(card.Rank, card.Suit, card.UniqueID);
            if (_listCardPlay.ContainsKey(indexPlayer))
            {
                _listCardPlay[indexPlayer] = cloneCard;
            }
            else
            {
                _listCardPlay.Add(indexPlayer, cloneCard);
            }
        }

        public string PrintLog()
        {
            string log = "Lead Trick : " + _indexLeadTrick + "\n" + "Won Trick : " + _indexWonTrick + "\n";

            foreach (KeyValuePair<int, Card> item in _listCardPlay)
            {    
                log += " - Index " + item.Key + " Play " + item.Value.ToString() + "\n";
            }

            return log;
        }
    }
}
