/*
 * Converts the team's euchre score into a reward by dividing it by 2, or by 4 when the team type
 * is ALONE_MAKER.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
    public class EuchreRewardCalculator : BaseRewardCalculator
    {
        public EuchreRewardCalculator() : base()
        {
        }

        public override float GetReward(Team ourTeam, List<Team> allTeams, CardGameManager simulationGame)
        {
            int ourScore = ourTeam.GetScore();

            int loss = 2;

            // Example: an alone maker scoring 4 gets 1.0, and any other team scoring 1 gets 0.5.
            if(ourTeam.teamType == Team.TeamType.ALONE_MAKER) {
                loss = 4;
            }

            return ((float)ourScore / loss);
        }
    }
}
