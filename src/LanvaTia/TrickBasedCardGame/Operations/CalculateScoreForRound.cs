/*
 * Has the score manager score the round. Outside simulations it then records each player's score
 * in the current round log, and then it completes.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class CalculateScoreForRound : CardGameOperation
    {
        private AbstractScoreManager m_ScoreManager;

        public CalculateScoreForRound(AbstractScoreManager scoreManager)
        {
            m_ScoreManager = scoreManager;
        }

        public override void Handle(CardGameManager manager)
        {
            m_ScoreManager.CalculateScoreForRound(manager);
            // Simulated games still score the round but write nothing to the game log.
            if (!manager.IsSimulation)
            {
                foreach (TrickPlayer player in manager.Players)
                {
                    // The score is read after CalculateScoreForRound has run, so the log holds the
                    // updated value.
                    manager.GameLog.CurrentRoundLog.AddScore(player, player.GetScore());
                }
            }
            Complete();
        }

        public override string ToString()
        {
            return string.Format("[CalculateScoreForRound]");
        }
    }
}
