/*
 * Base for playout move choosers: the base GetSimulationMove returns null, so it picks no card
 * unless a subclass overrides it.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
    public abstract class BaseSimulationStrategy
    {
        protected BaseSimulationStrategy()
        {
        }

        public virtual Card GetSimulationMove(TrickPlayer player, List<Card> playableCards, CardGameManager simulationGame)
        {
            return null;
        }
    }
}
