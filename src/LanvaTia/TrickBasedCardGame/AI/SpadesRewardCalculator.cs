/*
 * Converts team scores into a reward from 0 to 1 for a simulated Spades game. It takes our score
 * minus the other team's score and scales it by the most both teams could score from their bids.
 * An even game maps to 0.5.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class SpadesRewardCalculator : BaseRewardCalculator
	{
		public override float GetReward(Team ourTeam, List<Team> allTeams, CardGameManager simulationGame)
		{
			int ourScore = ourTeam.GetScore();
			Team opposingTeam = null;
			// Keeps the last team in allTeams that is not ours. If there is no other team,
			// opposingTeam stays null and GetScore throws.
			foreach (var team in allTeams)
			{
				if (team != ourTeam)
				{
					opposingTeam = team;
				}
			}

			int diff = ourScore - opposingTeam.GetScore();
			
			int maxScore = 0;
			int maxOpposingScore = 0;

			foreach (var player in ourTeam.GetPlayers())
			{
				Bid bid = simulationGame.RoundData.GetBidForPlayer(player);
				if (bid.nil)
				{
					maxScore += simulationGame.GetScoreForBid(0);
				}
				else if(bid.blindNil)
				{
					maxScore += simulationGame.GetScoreForBid(-1);
				}
				else
				{
					maxScore += simulationGame.GetScoreForBid(bid.numberOfTricks);
				}
			}
			foreach (var player in opposingTeam.GetPlayers())
			{
				Bid bid = simulationGame.RoundData.GetBidForPlayer(player);
				if (bid.nil)
				{
					maxOpposingScore += simulationGame.GetScoreForBid(0);
				}
				else if(bid.blindNil)
				{
					maxOpposingScore += simulationGame.GetScoreForBid(-1);
				}
				else
				{
					maxOpposingScore += simulationGame.GetScoreForBid(bid.numberOfTricks);
				}
			}

			int minOpposingScore = maxOpposingScore;
			
			int minScore = -maxOpposingScore;
			int maxScoreDifference = maxScore;
			
			int minScoreDifference = -maxScore;

			// range is maxScore plus maxOpposingScore, and negativeRange is its negative, so both
			// branches scale diff the same way. With bids worth 60 and 40, a diff of 20 gives 0.6
			// and a diff of -30 gives 0.35.
			int range = maxScoreDifference - minScore;

			int negativeRange = minScoreDifference - minOpposingScore;

			float result = 0.5f;
			
			if (diff >= 0)
			{
				result += ((float) diff/ range) * 0.5f;
			}
			else
			{
				result -= ((float) diff / negativeRange) * 0.5f;
			}

			result = Mathf.Clamp(result, 0.0f, 1.0f);
			return result;
		}
	}
}
