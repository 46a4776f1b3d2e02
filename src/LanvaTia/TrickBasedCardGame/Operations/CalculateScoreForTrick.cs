/*
 * Passes trick scoring to the score manager given at construction and then completes at once, so
 * the next operation starts only after scoring has returned.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class CalculateScoreForTrick : CardGameOperation
    {
        private AbstractScoreManager m_ScoreManager;

        public CalculateScoreForTrick(AbstractScoreManager scoreManager)
        {
            m_ScoreManager = scoreManager;
        }

        public override void Handle(CardGameManager manager)
        {
            m_ScoreManager.CalculateScoreForTrick(manager);
            Complete();
        }
    }
}
