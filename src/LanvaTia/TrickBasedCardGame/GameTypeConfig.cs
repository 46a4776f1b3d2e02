namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// The full rule set for one game type, grouping the passing, scoring, playing and bidding
    /// configs.
    /// </summary>
    public class GameTypeConfig {
        // determine if the game type requires teams of players working together for a shared score
        public Team.PartnerShipType partnerShipType;

        /// <summary>
        /// Both evaluator fields start non-null, so readers need no null check before first use.
        /// </summary>
        public CardEvaluatorPerModeConfig cardEvaluatorPerMode = new CardEvaluatorPerModeConfig();
        public CardEvaluatorConfig cardEvaluator = new CardEvaluatorConfig();

        // the type of deck to use, default is "std52"
        // note deck that match dealer won't be supported now, all dealers draw all card in fist deck instead.
        public string deck = string.Empty;
        public CardPassingConfig passingConfig = new CardPassingConfig();
        public ScoringConfig scoringConfig = new ScoringConfig();
        public CardPlayingConfig cardPlayingConfig = new CardPlayingConfig();
        public BiddingConfig biddingConfig = new BiddingConfig();
    }
}
