using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    /// <summary>
    /// Scores the finished trick through the injected score manager, then completes at once.
    /// </summary>
    public class CalculateScoreForTrick : CardGameOperation
    {
        private AbstractScoreManager m_ScoreHandler;

        public CalculateScoreForTrick(AbstractScoreManager scoreHandler)
        {
            m_ScoreHandler = scoreHandler;
        }

        public override void Handle(CardGameManager manager)
        {
            m_ScoreHandler.CalculateScoreForTrick(manager);
            Complete();
        }
    }
}
