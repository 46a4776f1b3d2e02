/*
 * Calls CleanEarnedTrickPike on every player in manager order and then completes. There is no
 * simulation check, so it also runs in simulated games.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class CleanupEarnedTrickPile : CardGameOperation
    {
        public override void Handle(CardGameManager manager)
        {
            TrickPlayer player = null;
            for (int i = 0; i < manager.Players.Count; ++i)
            {
                player = manager.Players[i];
                player.CleanEarnedTrickPike();
            }

            Complete();
        }
    }
}
