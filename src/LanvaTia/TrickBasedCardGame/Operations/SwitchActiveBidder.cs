/*
 * Passes the bid to the player the play logic names as next after the current active player. In
 * simulations the active player is left unchanged and the operation completes at once.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class SwitchActiveBidder : CardGameOperation
    {
        private AbstractPlayLogic m_PlayLogic;

        public SwitchActiveBidder(AbstractPlayLogic playLogic)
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
            
            Debug.Log("SwitchActiveBidder");
            manager.activePlayerIndex = m_PlayLogic.GetNextPlayer(manager, manager.Players[manager.activePlayerIndex])
                                                   .GetIndex();
            Complete();
        }
    }
}
