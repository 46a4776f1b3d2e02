/*
 * Picks the state after a round. Simulations always go to the end-of-game state. Otherwise
 * IsEnding checks the configured win condition, and the game either ends or starts a new round.
 * Under the Point condition the game ends once any team's total score satisfies the config; under
 * the Round condition the round number is tested instead. Any other condition never ends the game.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class CheckForEndOfGame : NextState
    {
        private CardGameState m_NewRound;
        private CardGameState m_EndGameState;
        private EndOfGameConfig m_Config;

        public CheckForEndOfGame(CardGameState newRound, CardGameState endOfGame, EndOfGameConfig endOfGameConfig)
        {
            m_NewRound = newRound;
            m_EndGameState = endOfGame;
            m_Config = endOfGameConfig;
        }

        public override CardGameState GetNextState(CardGameManager manager)
        {
            TestLogManager.AddLogAndSave("CheckForEndOfGame");
            if (manager.IsSimulation)
            {
                return m_EndGameState;
            }

            if (IsEnding(manager))
            {
                if (!manager.IsSimulation)
                {
                    Debug.Log("m_EndGameState");
                }
                return m_EndGameState;
            }
            if (!manager.IsSimulation)
            {
                Debug.Log("m_NewRound");
            }
            return m_NewRound;
        }

        public bool IsEnding(CardGameManager manager)
        {
            bool endOfGame = false;
            // The loop stops at the first team whose total passes isSatisfy. Without the break, a
            // later team that failed the test would set endOfGame back to false.
            if (m_Config.winCondition == EndOfGameConfig.WinCondition.Point)
            {
                foreach (Team team in manager.Teams)
                {
                    endOfGame = m_Config.isSatisfy(manager.RoundScore.GetTotalScore(team));
                    if (endOfGame)
                    {
                        break;
                    }
                }
            }
            else if (m_Config.winCondition == EndOfGameConfig.WinCondition.Round)
            {
                endOfGame = m_Config.isSatisfy(manager.RoundNumber);
            }

            return endOfGame;
        }

        /// <summary>
        /// Returns the highest team total found through the players, never below 0. A team shared
        /// by several players is read once per player.
        /// </summary>
        private int GetHighestScore(CardGameManager manager)
        {
            int highScore = 0;
            for (int i = 0; i < manager.Players.Count; ++i)
            {
                TrickPlayer player = manager.Players[i];
                int score = manager.RoundScore.GetTotalScore(player.Team);
                if (highScore < score)
                {
                    highScore = score;
                }
            }
            return highScore;
        }
    }
}
