/*
 * Outside simulations, asks the player at the bid manager's playerIndex to choose from the
 * available ranks. It then clears the trump suit, stores the chosen rank as subRank and completes.
 * Simulations complete without asking.
 */
using UnityEngine;

using LanvaTia.TrickBasedCardGame.Operations;

namespace LanvaTia.TrickBasedCardGame
{
    public class WhistSelectRank : CardGameOperation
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
            player.onRankSet += OnRankSet;
            Debug.Log("WhistSelectRank - index: " + player.GetIndex());
            player.RequestSelectRank(manager.BidManager.listAvailableRank);
        }

        private void OnRankSet(TrickPlayer player, Bid.Rank rank)
        {
            player.onRankSet -= OnRankSet;
            // Trump is cleared whenever a rank is chosen, so the round has no trump suit unless a
            // later step sets one.
            m_CardGameManager.RoundData.TrumpSuit = null;
            m_CardGameManager.BidManager.subRank = rank;
            Complete();
        }
    }
}
