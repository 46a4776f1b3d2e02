/*
 * Default reward source for simulated games: GetReward returns 0.0 here for every outcome, and
 * subclasses override it.
 */
using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame.AI
{
    public abstract class BaseRewardCalculator
    {
        protected BaseRewardCalculator()
        {
        }

        public virtual float GetReward(Team ourTeam, List<Team> allTeams, CardGameManager simulationGame)
        {
            return 0.0f;
        }
    }
}
