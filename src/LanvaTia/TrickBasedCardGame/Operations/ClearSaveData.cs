/*
 * Asks the manager to clear its saved game data, then completes without waiting for anything.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class ClearSaveData : CardGameOperation
    {
        public override void Handle(CardGameManager manager)
        {
            manager.ClearSaveData();

            Complete();
        }
    }
}
