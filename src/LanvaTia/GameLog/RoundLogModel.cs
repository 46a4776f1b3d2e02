/*
 * Records one round for the game log: the kitty, each player's hand before and after passing, each
 * player's score, and a list of per-trick logs. Writers fill it through the Add methods and
 * through CurTrick and CreateNewTrick during play, and the PrintLog methods turn each section into
 * text for GameLogModel. Per-player data is keyed by the TrickPlayer object, so a second entry for
 * the same player replaces the first.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;
using LanvaTia.TrickBasedCardGame;

namespace LanvaTia.GameLog
{
    public class RoundLogModel
    {
        private TrickLogModel _curTrick;
        private List<TrickLogModel> _listTrick = new List<TrickLogModel>();
        private Dictionary<TrickPlayer, int> _listScore = new Dictionary<TrickPlayer, int>();
        private Dictionary<TrickPlayer, Hand> _listBeforePassHand = new Dictionary<TrickPlayer, Hand>();
        private Dictionary<TrickPlayer, Hand> _listAfterPassHand = new Dictionary<TrickPlayer, Hand>();
        private List<Card> _kitty = new List<Card>();

        /// <summary>
        /// Lazily starts the first trick. After that it returns the trick most recently made by
        /// CreateNewTrick, so each new trick needs an explicit CreateNewTrick call.
        /// </summary>
        public TrickLogModel CurTrick
        {
            get
            {
                if (_curTrick == null)
                {
                    CreateNewTrick();
                }
                return _curTrick;
            }
        }

        public RoundLogModel()
        {
        }

        public void AddKitty(List<Card> kitty)
        {
            // Appends rather than replaces, so calling this twice in one round lists both sets of
            // cards.
            _kitty.AddRange(kitty);
        }

        public void CreateNewTrick()
        {
            // The new trick becomes current and is also kept in order for PrintLogTrick.
            _curTrick = new TrickLogModel();
            _listTrick.Add(_curTrick);
        }

        public void AddScore(TrickPlayer player, int score)
        {
            // Last call wins: a later score for the same player overwrites the earlier one.
            if (_listScore.ContainsKey(player))
            {
                _listScore[player] = score;
            }
            else
            {
                _listScore.Add(player, score);
            }
        }

        public void AddHandBeforePass(TrickPlayer player, Hand hand)
        {
            // Builds a separate Hand holding the same cards, so the log keeps its own card list
            // instead of the player's Hand object, which passing and play go on to change.
            Hand cloneHand = new Hand();
            cloneHand.GetCards().AddRange(hand.GetCards());

            if (_listBeforePassHand.ContainsKey(player))
            {
                _listBeforePassHand[player] = cloneHand;
            }
            else
            {
                _listBeforePassHand.Add(player, cloneHand);
            }
        }

        public void AddHandAfterPass(TrickPlayer player, Hand hand)
        {
            Hand cloneHand = new Hand();
            // Same snapshot as AddHandBeforePass, stored in its own dictionary so both states of a
            // hand can be printed.
            cloneHand.GetCards().AddRange(hand.GetCards());

            if (_listAfterPassHand.ContainsKey(player))
            {
                _listAfterPassHand[player] = cloneHand;
            }
            else
            {
                _listAfterPassHand.Add(player, cloneHand);
            }            
        }

        public string PrintLogKitty()
        {
            string log = " ---- Kitty ----\n";

            foreach(Card card in _kitty)
            {
                // Every card is followed by " - ", the last one included.
                log += card.ToString() + " - ";
            }

            return log;
        }

        public string PrintLogPlayerHandBeforePass()
        {
            string log = " ---- Player Hand Before Pass ----\n";

            foreach(KeyValuePair<TrickPlayer, Hand> item in _listBeforePassHand)
            {
                // Players are labelled by their seat index, with one line of cards each.
                log += "Index " + item.Key.GetIndex() + " have :\n+ ";
                foreach(Card card in item.Value.GetCards())
                {
                    log += card.ToString() + " - ";
                }
                log += "\n";
            }

            return log;
        }

        public string PrintLogPlayerHandAfterPass()
        {
            string log = " ---- Player Hand After Pass ----\n";

            foreach (KeyValuePair<TrickPlayer, Hand> item in _listAfterPassHand)
            {
                log += "Index " + item.Key.GetIndex() + " have :\n+ ";
                foreach (Card card in item.Value.GetCards())
                {
                    log += card.ToString() + " - ";
                }
                log += "\n";
            }

            return log;
        }

        public string PrintLogPlayerScore()
        {
            string log = " ---- Player Score ----\n";

            foreach(KeyValuePair<TrickPlayer, int> item in _listScore)
            {
                log += "Index " + item.Key.GetIndex() + " have score : " + item.Value + "\n";
            }

            return log;
        }

        public string PrintLogTrick()
        {
            string log = " ---- Log Trick ----\n";
            for (int iDex = 0; iDex < _listTrick.Count; ++iDex)
            {
                // Tricks are numbered from 0 in the order they were created.
                log += "- Trick " + iDex  + "\n";
                log += _listTrick[iDex].PrintLog() + "\n";
            }

            return log;
        }
    }
}
