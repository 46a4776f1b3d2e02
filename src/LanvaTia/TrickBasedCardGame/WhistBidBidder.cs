using System.Collections.Generic;
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame
{
    public class WhistBidBidder : DefaultBidder {
        public WhistBidBidder(BiddingConfig biddingConfig, CardPlayingConfig cardPlayingConfig) : base(biddingConfig, cardPlayingConfig) { }

        public override bool NeedMoreBids(CardGameManager manager) {
            Bid highestBid = manager.BidManager.chosenBid;
            // Bidding stops once every player has bid, or as soon as 13 tricks with no trump is
            // chosen, because that is the top bid.
            if (manager.RoundData.playersBids.Count >= manager.Players.Count
                || highestBid != null && highestBid.numberOfTricks == 13 && highestBid.rankBid == Bid.Rank.NO_TRUMP
            ) {
                return false;
            }
            return true;
        }

        public override List<Bid> GetViableBids(CardGameManager manager, TrickPlayer biddingPlayer) {
            var bids = new List<Bid>();
            // Copy the available bids so that adding the pass does not change the list held by the
            // bid manager.
            bids.AddRange(manager.BidManager.listAvailableBid);
            if (manager.BidManager.chosenBid == null && manager.RoundData.GetDealer().GetIndex() == biddingPlayer.GetIndex()) {
                // If no bids proposed by other players and we are the dealer, we may not pass.
                // We can't do this in NeedMoreBids because it would cause an infinite loop, we act and act and nothing changes to potentially make us stop.
                return bids; // No PASS bid in this case!
            }
            // Pass is offered last, after every available bid.
            bids.Add(Bid.PassBid());
            return bids;
        }

        public override void HandleBiddingComplete(CardGameManager manager) {
        }
    }
}
