using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    /// <summary>
    /// Sends every card back to the deck through the dealer, then completes.
    /// </summary>
    public class ReturnAllCardsToDeck : CardGameOperation
    {
        private AbstractDealer m_Dealer;

        public ReturnAllCardsToDeck(AbstractDealer dealer)
        {
            m_Dealer = dealer;
        }

        public override void Handle(CardGameManager manager)
        {
            m_Dealer.ReturnAllCardsToDeck(manager);
            Complete();
        }

        public override string ToString()
        {
            return string.Format("[ReturnAllCardsToDeck]");
        }
    }
}
