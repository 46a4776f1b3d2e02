/*
 * Asks the active player for a bid and completes once that bid is recorded. Handle subscribes
 * PlayerSetBid and sends the bidder's viable bids. PlayerSetBid stores the bid in the round data,
 * passes it to the bid manager with the player's index, counts it and completes. Simulations
 * complete at once without any request.
 */
using System;
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class RequestBid : CardGameOperation
    {
        public delegate void RegisterPlayer(TrickPlayer player);
        private CardGameManager m_Manager;
        private AbstractBidder m_Bidder;
        /// <summary>
        /// Invoked with the active player before subscribing, so a listener can keep the player
        /// instance.
        /// </summary>
        public RegisterPlayer OnRegisterPlayer;

        public RequestBid(AbstractBidder bidder)
        {
            m_Bidder = bidder;
        }

        public override void Handle(CardGameManager manager)
        {
            if (manager.IsSimulation)
            {
                Complete();
                return;
            }
            m_Manager = manager;
            Debug.Log("RequestBid - Index: " + manager.activePlayerIndex);
            TrickPlayer player = m_Manager.GetPlayerAtIndex(manager.activePlayerIndex);
            if (OnRegisterPlayer != null)
            {
                OnRegisterPlayer(player);
            }
            player.onBidSet += PlayerSetBid;
            if (m_Manager.IsSimulation && player.ChoseBid != null)
            {
                player.SetBid(player.ChoseBid);
                Complete();
                return;
            }
            player.RequestBid(m_Bidder.GetViableBids(manager, player));
        }

        private void PlayerSetBid(TrickPlayer player, Bid bid)
        {
            Debug.Log("Index: " + player.GetIndex() + " ---- Bid: " + bid.ToString());
            player.onBidSet -= PlayerSetBid;
            // A bid from any player other than the active one is dropped without completing. The
            // handler is already unsubscribed from that player, so its later bids are not heard.
            if (player.GetIndex() != m_Manager.activePlayerIndex)
            {
                return;
            }
            // Adding or overwriting keeps one entry per player, holding that player's latest bid.
            if (!m_Manager.RoundData.playersBids.ContainsKey(player))
            {
                m_Manager.RoundData.playersBids.Add(player, bid);
            }
            else
            {
                m_Manager.RoundData.playersBids[player] = bid;
            }
            m_Manager.BidManager.ChoseBid(bid, player.GetIndex());
            m_Manager.RoundData.numberOfTimesAPlayerHasBid++;

            Complete();
        }
    }
}
