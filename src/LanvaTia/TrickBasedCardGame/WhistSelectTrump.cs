/*
 * Outside simulations, asks the player at the bid manager's playerIndex to choose from the
 * available suits and completes once the choice arrives. Simulations complete without asking.
 */
using UnityEngine;

using LanvaTia.TrickBasedCardGame.Operations;

namespace LanvaTia.TrickBasedCardGame
{
    public class WhistSelectTrump : CardGameOperation
    {
        private CardGameManager m_CardGameManager;
        public override void Handle(CardGameManager manager)
        {
            if (manager.IsSimulation)
            {
                Complete();
                return;
            }
            m_CardGameManager = manager;
            TrickPlayer player = manager.GetPlayerAtIndex(manager.BidManager.playerIndex);
            Debug.Log("WhistSelectTrump - Index: " + player.GetIndex());
            player.onTrumpSet += OnTrumpSet;
            player.RequestSelectTrump(manager.BidManager.listAvailableSuit);
        }

        private void OnTrumpSet(TrickPlayer player, LanvaTia.CardEngine.Suit suit)
        {
            player.onTrumpSet -= OnTrumpSet;
            // Looks up the chosen suit by name among the manager's suits, so RoundData keeps the
            // manager's own instance. If no name matches, Find yields null and the round has no
            // trump.
            m_CardGameManager.RoundData.TrumpSuit = m_CardGameManager.GetSuits().Find(s => s.name == suit.name);
            Complete();
        }
    }
}
