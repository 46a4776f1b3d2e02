using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Rules of the bidding phase: who bids first, which bids are allowed and when bidding ends.
    /// </summary>
    public abstract class AbstractBidder
    {
        public abstract int DetermineStartingPlayerForBidding(CardGameManager manager);

        public abstract List<Bid> GetViableBids(CardGameManager manager, TrickPlayer biddingPlayer);

        public abstract bool NeedMoreBids(CardGameManager manager);

        public abstract void HandleBiddingComplete(CardGameManager manager);
    }
}
