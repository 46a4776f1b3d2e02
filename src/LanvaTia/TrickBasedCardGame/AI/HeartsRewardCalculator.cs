/*
 * Turns a hearts score into a reward of 1 minus score over 26: 0 points gives 1.0, 13 gives 0.5
 * and 26 gives 0.0.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
    public class HeartsRewardCalculator : BaseRewardCalculator
    {
        public HeartsRewardCalculator() : base()
        {
        }

        public override float GetReward(Team ourTeam, List<Team> allTeams, CardGameManager simulationGame)
        {
            return 1.0f - (ourTeam.GetScore() / 26.0f);
        }
    }
}
