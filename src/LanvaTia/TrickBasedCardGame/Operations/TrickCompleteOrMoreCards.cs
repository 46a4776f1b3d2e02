/*
 * Decides whether the current trick is full. It counts the players still active and, once the play
 * area holds at least that many cards, goes to the trick-complete state; otherwise it asks for
 * more cards.
 */
namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class TrickCompleteOrMoreCards : NextState
    {
        private CardGameState m_TrickComplete;
        private CardGameState m_MoreCards;

        public TrickCompleteOrMoreCards(CardGameState trickComplete, CardGameState moreCards)
        {
            m_TrickComplete = trickComplete;
            m_MoreCards = moreCards;
        }

        public override CardGameState GetNextState(CardGameManager manager)
        {
            var numActivePlayers = manager.Players.Count;
            
            foreach (var player in manager.Players)
            {
                if (!player.Active)
                {
                    numActivePlayers--;
                }
            }

            // Example: four players with one inactive need three cards in the play area.
            if (manager.Table.PlayArea.NumberOfCards >= numActivePlayers)
            {
                return m_TrickComplete;
            }
            return m_MoreCards;
        }
    }
}
