/*
 * Scores a round by the team's combined trick count, looked up in the trick-count table stored
 * under TeamType.NONE whatever the team's own type.
 */
namespace LanvaTia.TrickBasedCardGame
{
    using LanvaTia.CardEngine;
    using JetBrains.Annotations;

    public class ClassicScoreHandler : ScoreHandler
    {
        ScoringConfig m_Config;

        public ClassicScoreHandler(ScoringConfig config)
        {
            m_Config = config;        
        }

        public override void CalculateScoreForTrick(global::LanvaTia.TrickBasedCardGame.Team team,  CardGameManager manager)
        {
            // Score added elsewhere
        }

        public override void CalculateScoreForRound(global::LanvaTia.TrickBasedCardGame.Team team , CardGameManager manager)
        {
            int totalNumberWonTrick = 0;
            TrickPlayer p = null;
            for(int i=0; i< team.GetPlayers().Count; i++)
            {
                p = team.GetPlayers()[i];
                totalNumberWonTrick += manager.RoundData.GetNumberOfWonTricks(p);
            }

            team.TotalNumberWonTrick = totalNumberWonTrick;

            int generalScore = 0;

            // A count with no table entry scores 0, but AddScore still runs and notifies
            // listeners. If the table maps 7 to 2, winning 7 tricks adds 2.
            if(m_Config.scoreForNumberOfTricks[Team.TeamType.NONE].ContainsKey(totalNumberWonTrick))
            {
                generalScore = m_Config.scoreForNumberOfTricks[Team.TeamType.NONE][totalNumberWonTrick];
            }

            team.AddScore(generalScore, Team.ScoreType.TRICK_WON);
        }

    }
}
