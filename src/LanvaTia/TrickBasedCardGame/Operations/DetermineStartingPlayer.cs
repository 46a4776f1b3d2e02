/*
 * Outside simulations, asks the play logic which player leads the first trick and makes that
 * player both leader and active player. It then logs every hand as it stands after passing and
 * completes.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class DetermineStartingPlayer : CardGameOperation
    {
        private AbstractPlayLogic m_PlayLogic;

        public DetermineStartingPlayer(AbstractPlayLogic playLogic)
        {
            m_PlayLogic = playLogic;
        }

        public override void Handle(CardGameManager manager)
        {
            if (manager.IsSimulation)
            {
                Complete();
                return;
            }

            Debug.Log("DetermineStartingPlayer");

            manager.leadingPlayerIndex = m_PlayLogic.DetermineStartingPlayerForFirstTrick(manager);
            // The active index starts at the leader, so the first card request goes to the leading
            // player.
            manager.activePlayerIndex = manager.leadingPlayerIndex;
            foreach (TrickPlayer player in manager.Players)
            {
                manager.GameLog.CurrentRoundLog.AddHandAfterPass(player, player.GetHand());
            }

            Complete();
        }
    }
}
