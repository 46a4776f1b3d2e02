/*
 * Moves play to the player the play logic names as next after the active one; unlike the bidding
 * switch, this also runs in simulations.
 */
namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class SwitchActivePlayer : CardGameOperation
    {
        private AbstractPlayLogic m_PlayLogic;

        public SwitchActivePlayer(AbstractPlayLogic playLogic)
        {
            m_PlayLogic = playLogic;
        }

        public override void Handle(CardGameManager manager)
        {
            manager.activePlayerIndex = m_PlayLogic.GetNextPlayer(manager, manager.Players[manager.activePlayerIndex])
                .GetIndex();
            Complete();
        }
    }
}
