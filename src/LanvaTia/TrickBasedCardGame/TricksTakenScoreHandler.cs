/*
 * Scores a round from the team's combined trick count, using the table for the team's own type.
 */
namespace LanvaTia.TrickBasedCardGame
{
    using LanvaTia.CardEngine;

    public class TricksTakenScoreHandler : ScoreHandler
    {
        ScoringConfig m_Config;

        public TricksTakenScoreHandler(ScoringConfig config)
        {
            m_Config = config;
        }

        public override void CalculateScoreForTrick(Team team, CardGameManager manager)
        {
            // Score added elsewhere
        }

        public override void CalculateScoreForRound(Team team, CardGameManager manager)
        {
            int totalNumberTricks = 0;

            foreach(TrickPlayer p in team.GetPlayers())
            {
                totalNumberTricks += manager.RoundData.GetNumberOfWonTricks(p);
            }

            // Points are added only when there is a table for this team type with an entry for the
            // count; otherwise AddScore is not called at all. If the MAKER table maps 9 to 3, a
            // maker team winning 9 tricks gains 3.
            if(m_Config.scoreForNumberOfTricks.Count != 0
            && m_Config.scoreForNumberOfTricks.ContainsKey(team.teamType) 
            && m_Config.scoreForNumberOfTricks[team.teamType].ContainsKey(totalNumberTricks))
            {
                team.AddScore(m_Config.scoreForNumberOfTricks[team.teamType][totalNumberTricks], Team.ScoreType.TRICK_WON);
            }
        }
    }
}
