/*
 * Rewards a Whist team with its score divided by 7, so a score of 4 gives about 0.57.
 */
using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class WhistRewardCalculator : BaseRewardCalculator
	{
		public override float GetReward(Team ourTeam, List<Team> allTeams, CardGameManager simulationGame)
		{
			int ourScore = ourTeam.GetScore();
			int maxScore= 7;
			return ourScore/(float)maxScore;
		}
	}
}
