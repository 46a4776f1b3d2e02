/*
 * Has the dealer fill the players' hands outside simulations. In simulations it completes without
 * dealing, so hands stay as they already are.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class FillPlayerHands : CardGameOperation
    {
        private AbstractDealer m_Dealer;

        public FillPlayerHands(AbstractDealer dealer)
        {
            m_Dealer = dealer;
        }

        public override void Handle(CardGameManager manager)
        {
            if (manager.IsSimulation)
            {
                Complete();
                return;
            }
            m_Dealer.FillPlayersHands(manager);
            Complete();
        }
    }
}
