/*
 * Runs every registered ScoreHandler for each team, once per trick or once per round as the
 * manager calls. Handlers run in the order they were added, team by team.
 */
using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame
{
    public class DefaultScoreManager : AbstractScoreManager
    {
        private ScoringConfig m_Config;
        private List<ScoreHandler> m_ScoreHandlers = new List<ScoreHandler>();

        public DefaultScoreManager(ScoringConfig scoringConfig)
        {
            m_Config = scoringConfig;
        }

        public override void AddScoreHandler(ScoreHandler scoreHandler)
        {
            m_ScoreHandlers.Add(scoreHandler);
        }

        public override void CalculateScoreForTrick(CardGameManager manager)
        {
            List<Team> t_Teams = manager.Teams;
            ScoreHandler t_Handler = null;
            // Team-major order: with teams A and B and handlers H1 and H2, calls go H1(A), H2(A),
            // H1(B), H2(B). A handler that reads another team's score sees it updated only for
            // teams earlier in the list.
            for (int i = 0; i < t_Teams.Count; i++)
            {
                Team t_Team = t_Teams[i];
                for (int j = 0; j < m_ScoreHandlers.Count; ++j)
                {
                    t_Handler = m_ScoreHandlers[j];
                    t_Handler.CalculateScoreForTrick(t_Team, manager);
                }
            }
        }

        public override void CalculateScoreForRound(CardGameManager manager)
        {
            List<Team> t_Teams = manager.Teams;
            ScoreHandler t_Handler = null;
            for (int i = 0; i < t_Teams.Count; i++)
            {
                Team t_Team = t_Teams[i];
                for (int j = 0; j < m_ScoreHandlers.Count; ++j)
                {
                    t_Handler = m_ScoreHandlers[j];
                    t_Handler.CalculateScoreForRound(t_Team, manager);
                }
            }
        }
    }
}
