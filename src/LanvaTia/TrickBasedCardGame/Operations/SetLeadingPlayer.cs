/*
 * Lets the play logic pick the next trick's leader from the trick result, then makes that leader
 * the active player so the next trick opens with them, and completes.
 */
namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class SetLeadingPlayer : CardGameOperation
    {
        private TrickCompleteInformation m_Information;
        private AbstractPlayLogic m_PlayLogic;

        public SetLeadingPlayer(AbstractPlayLogic playLogic, TrickCompleteInformation information)
        {
            m_PlayLogic = playLogic;
            m_Information = information;
        }

        public override void Handle(CardGameManager manager)
        {
            m_PlayLogic.SetLeadingPlayer(manager, m_Information);
            manager.activePlayerIndex = manager.leadingPlayerIndex;

            Complete();
        }
    }
}
