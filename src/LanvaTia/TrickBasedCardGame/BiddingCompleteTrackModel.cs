/*
 * Holds a trick count, ranking style, partnership flag, trump card count and trump suit as public
 * fields, and ToString prints them all on one line.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame
{
    public class BiddingCompleteTrackModel
    {
		/// <summary>
		/// Starts as "bm" and can be overwritten; ToString prints it first.
		/// </summary>
		public string eventName = "bm";
        public int numTrickBid;
        public string rankingStyle;
        public bool isPlayerPartnershipBid;
        public int totalTrumpSuitCardInPartnership;
        public string trumpSuit;

        public override string ToString()
        {
            return string.Format("BidCompleteTrackModel: name {0}, numTrick {1}, rankingStyle {2}, isPlayerPartnershipBid {3}, totalTrumpSuitCardInPlayerPartnership: {4}, trumpSuit: {5}",
                eventName, numTrickBid, rankingStyle, isPlayerPartnershipBid, totalTrumpSuitCardInPartnership, trumpSuit);
        }
    }
}
