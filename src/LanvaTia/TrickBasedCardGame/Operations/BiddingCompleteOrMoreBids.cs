/*
 * Chooses the state after a bid. When the bidder needs no more bids, it finalises bidding and
 * moves to the completion state; otherwise it returns to the bid-taking state.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class BiddingCompleteOrMoreBids : NextState
    {
        private CardGameState m_BiddingComplete;
        private CardGameState m_MoreBids;
        private AbstractBidder m_Bidder;

        public BiddingCompleteOrMoreBids(CardGameState biddingComplete, CardGameState moreBids, AbstractBidder bidder)
        {
            m_BiddingComplete = biddingComplete;
            m_MoreBids = moreBids;
            m_Bidder = bidder;
        }

        public override CardGameState GetNextState(CardGameManager manager)
        {
            if (!m_Bidder.NeedMoreBids(manager))
            {
                // Runs only on the completing path, so bidding is finalised only when the flow
                // leaves bidding.
                m_Bidder.HandleBiddingComplete(manager);
                return m_BiddingComplete;
            }

            return m_MoreBids;
        }
    }
}
