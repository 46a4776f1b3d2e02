/*
 * Ends bidding once the bidder reports no more bids are needed. It then picks the next step from
 * the chosen bid's rank: a no-trump bid goes to rank selection, and any other bid goes to trump
 * selection. While bids are still needed, the more-bids state is returned.
 */
namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class WhistBiddingCompleteOrMoreBid : NextState
    {
        private CardGameState m_SelectTrump;
        private CardGameState m_SelectRank;
        private CardGameState m_MoreBids;

        private AbstractBidder m_Bidder;

        public WhistBiddingCompleteOrMoreBid(CardGameState selectTrump, CardGameState selectRank, 
                                            CardGameState moreBids, AbstractBidder bidder)
        {
            m_SelectTrump = selectTrump;
            m_SelectRank = selectRank;
            m_MoreBids = moreBids;

            m_Bidder = bidder;
        }

        public override CardGameState GetNextState(CardGameManager manager)
        {
            if (!m_Bidder.NeedMoreBids(manager))
            {
                // Runs before chosenBid is read, so the rank check below sees the bid as it stands
                // after this call.
                m_Bidder.HandleBiddingComplete(manager);

                if (manager.BidManager.chosenBid.rankBid == Bid.Rank.NO_TRUMP)
                {
                    return m_SelectRank;
                }
                else
                {
                    return m_SelectTrump;
                }
            }
            return m_MoreBids;
        }
    }
}
