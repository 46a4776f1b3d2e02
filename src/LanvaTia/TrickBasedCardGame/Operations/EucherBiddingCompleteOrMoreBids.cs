/*
 * Chooses the state after a bid the same way BiddingCompleteOrMoreBids does. Once the bidder needs
 * no more bids, it finalises bidding and returns the completion state; otherwise it returns the
 * more-bids state.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class EucherBiddingCompleteOrMoreBids : NextState
    {
        private CardGameState m_BiddingComplete;
        private CardGameState m_MoreBids;
        private CardGameState m_RedealState;
        private AbstractBidder m_Bidder;

        public EucherBiddingCompleteOrMoreBids(CardGameState biddingComplete, CardGameState moreBids, CardGameState reDealState, AbstractBidder bidder)
        {
            m_BiddingComplete = biddingComplete;
            m_MoreBids = moreBids;
            m_Bidder = bidder;
            m_RedealState = reDealState;
        }

        public override CardGameState GetNextState(CardGameManager manager)
        {
            if (!m_Bidder.NeedMoreBids(manager))
            {
                // HandleBiddingComplete runs before the state is returned, so the next state sees
                // bidding already finalised.
                m_Bidder.HandleBiddingComplete(manager);
                return m_BiddingComplete;
            }

            return m_MoreBids;
        }
    }
}
