/*
 * After each trick, updates the team's trick total, including its BonusTrick, without scoring. At
 * round end, scores only the team of the player at the bid manager's player index.
 */
namespace LanvaTia.TrickBasedCardGame
{
    using LanvaTia.CardEngine;
    using JetBrains.Annotations;

    public class WhistBidScoreHandler : ScoreHandler
    {
        ScoringConfig m_Config;

        public WhistBidScoreHandler(ScoringConfig config)
        {
            m_Config = config;        
        }

        public override void CalculateScoreForTrick(global::LanvaTia.TrickBasedCardGame.Team team,  CardGameManager manager)
        {
            int totalNumberWonTrick = 0;
            TrickPlayer p = null;
            for(int i=0; i< team.GetPlayers().Count; i++)
            {
                p = team.GetPlayers()[i];
                totalNumberWonTrick += manager.RoundData.GetNumberOfWonTricks(p);
            }

            team.TotalNumberWonTrick = totalNumberWonTrick + team.BonusTrick;
        }

        public override void CalculateScoreForRound(Team team , CardGameManager manager)
        {
            int totalNumberWonTrick = 0;
            TrickPlayer p = null;
            for(int i=0; i< team.GetPlayers().Count; i++)
            {
                p = team.GetPlayers()[i];
                totalNumberWonTrick += manager.RoundData.GetNumberOfWonTricks(p);
            }

            team.TotalNumberWonTrick = totalNumberWonTrick + team.BonusTrick;

            TrickPlayer playerWhoBid = manager.GetPlayerAtIndex(manager.BidManager.playerIndex);
            Team teamWhoBid = playerWhoBid.Team;

            int generalScore = 0;

            if(teamWhoBid == team)
            {
                // The bidding team gains the value stored under manager.GetStringScoring() if its
                // total, bonus tricks included, reaches the chosen bid, and loses that value
                // otherwise. For example, with a bid of 8, 7 tricks won plus 1 bonus trick makes 8
                // and scores the gain. Other teams receive AddScore(0).
                int winningBidScore = team.TotalNumberWonTrick >= manager.BidManager.chosenBid.numberOfTricks ? 1 : -1;
                generalScore = m_Config.scoresForBidType[manager.GetStringScoring()] * winningBidScore;
            }

            team.AddScore(generalScore, Team.ScoreType.TRICK_WON);
        }
    }
}
