/*
 * Copies team score lists out of a RoundScore and into another. The keys stay the same Team
 * values, and the lists themselves are shared rather than duplicated, so later changes to a list
 * show on both sides.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class RoundScoreArgument
	{
		public Dictionary<Team, List<int>> teamScores = new Dictionary<Team, List<int>>();

		public void Copy(RoundScore src)
		{
			teamScores.Clear();

			foreach (var kp in src.teamScores)
			{
				teamScores.Add(kp.Key, kp.Value);
			}
		}

		public void Fill(RoundScore dest)
		{
			dest.teamScores.Clear();
			foreach (var kp in teamScores)
			{
				dest.teamScores.Add(kp.Key, kp.Value);
			}
		}
	}
}
