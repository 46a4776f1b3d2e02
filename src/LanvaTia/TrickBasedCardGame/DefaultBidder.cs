/*
 * Base for bidders: keeps the bidding and card-playing configs for subclasses and picks who bids
 * first.
 */
namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Used in the BIDDING phase.
    /// This class is the base class for all bidding types
    /// </summary>
    public abstract class DefaultBidder : AbstractBidder
    {
        protected BiddingConfig m_BiddingConfig;
        protected CardPlayingConfig m_CardPlayingConfig;

        public DefaultBidder(BiddingConfig biddingConfig, CardPlayingConfig cardPlayingConfig)
        {
            m_BiddingConfig = biddingConfig;
            m_CardPlayingConfig = cardPlayingConfig;
        }

        public BiddingConfig.BiddingStyle GetBiddingStyle()
        {
            return m_BiddingConfig.biddingStyle;
        }

        /// <summary>
        /// Bidding opens with the seat next to the dealer in direction of play, wrapping at either
        /// end. E.g. with 4 players and dealer 3, clockwise gives 0 and counter-clockwise gives 2.
        /// </summary>
        public override int DetermineStartingPlayerForBidding(CardGameManager manager)
        {
            int startingPlayerIndex = manager.RoundData.GetDealer().GetIndex();

            if (manager.IsDirectionOfPlayClockwise())
            {
                startingPlayerIndex++;
                if (startingPlayerIndex >= manager.Players.Count)
                {
                    startingPlayerIndex = 0;
                }
            }
            else
            {
                startingPlayerIndex--;
                if (startingPlayerIndex < 0)
                {
                    startingPlayerIndex = manager.Players.Count - 1; // start at the right most player and go left
                }
            }
            return startingPlayerIndex;
        }
    }
}
