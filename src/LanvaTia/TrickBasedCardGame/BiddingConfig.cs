namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Rule switches for the bidding phase; DefaultBidder reads biddingStyle from here.
    /// </summary>
    public class BiddingConfig {
        public bool biddingEnabled;
        public BiddingStyle biddingStyle;

        // True if players can choose to bid NIL during Free Bidding after seeing their cards
        public bool nilBidAllowed;

        // Once Nil is bid you cannot see your cards, if true, your cards will never be revealed
        public bool blindNilBidAllowed;

        // If partner orders up, score the hand as "PLAYING ALONE" for that player (e.g. Euchre)
        public bool forceAloneBidWhenOrderingUpPartner;

        // If the player decides to order up the card in Order Up bidding, allow the player to swap their own card with the Dealers
        // Note: for Euchre Two, ordering up the dealer does not trigger this swap as they've already picked it up
        public bool orderedUpDealerSwapsTopCard;

        /// <summary>
        /// How bids are formed; only the style value itself is read in the bidder shown, so each
        /// member's effect lives in the concrete bidders.
        /// </summary>
        public enum BiddingStyle
        {
            FREE_BID,
            PREDETERMINED_BY_RANK,
            PREDETERMINED_BY_SUIT,
            ORDER_UP
        }
    }
}
