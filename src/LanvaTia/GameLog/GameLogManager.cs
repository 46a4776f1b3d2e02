/*
 * Keeps a nested text log of play: a list of games, each holding rounds, filled through
 * CreateNewGame and CreateNewRound and turned into text by PrintLog. GameLogManager tracks the
 * current game and round, and GameLogModel stores the rounds and prints each one section by
 * section. CreateNewGame must run before any round is created, because a new round is added to the
 * current game.
 */
using System.Collections.Generic;

namespace LanvaTia.GameLog
{
    public class GameLogManager
    {
        private List<GameLogModel> _listGameLog = new List<GameLogModel>();
        private GameLogModel _currentGameLog;
        private RoundLogModel _currentRoundLog;

        /// <summary>
        /// Created lazily: the first read with no round calls CreateNewRound, which needs a current
        /// game to exist.
        /// </summary>
        public RoundLogModel CurrentRoundLog
        {
            get
            {
                if (_currentRoundLog == null)
                {
                    CreateNewRound();
                }
                return _currentRoundLog;
            }
        }

        public void CreateNewGame()
        {
            _currentGameLog = new GameLogModel();

            _listGameLog.Add(_currentGameLog);
        }

        public void CreateNewRound()
        {
            _currentRoundLog = new RoundLogModel();
            // Throws NullReferenceException if CreateNewGame has not been called yet.
            _currentGameLog.AddRound(_currentRoundLog);
        }

        public string PrintLog()
        {
            string log = string.Empty;

            for (int iDex = 0; iDex < _listGameLog.Count; ++iDex)
            {
                // Games are numbered from 0 in creation order.
                log += " ------ Game " + iDex + "\n";
                log += _listGameLog[iDex].PrintLog() + "\n";
            }

            return log;
        }
    }

    public class GameLogModel
    {
        private List<RoundLogModel> _listRoundModel = new List<RoundLogModel>();

        public GameLogModel()
        {
        }

        public void AddRound(RoundLogModel model)
        {
            _listRoundModel.Add(model);
        }

        public string PrintLog()
        {
            string log = string.Empty;

            for (int iDex = 0; iDex < _listRoundModel.Count; ++iDex)
            {
                // Each round prints in a fixed order: hands before passing, kitty, hands after
                // passing, scores, then tricks.
                log += "-Round " + iDex + "\n";
                log += _listRoundModel[iDex].PrintLogPlayerHandBeforePass() + "\n";
                log += _listRoundModel[iDex].PrintLogKitty() + "\n";
                log += _listRoundModel[iDex].PrintLogPlayerHandAfterPass() + "\n";
                log += _listRoundModel[iDex].PrintLogPlayerScore() + "\n";
                log += _listRoundModel[iDex].PrintLogTrick() + "\n";
            }

            return log;
        }
    }
}
