using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Describes a collection of CardEvaluatorConfigs that will be used depending
    /// on if a certain condition is met (i.e. BidMode, TrumpMode, etc.)
    /// </summary>
    public class CardEvaluatorPerModeConfig
    {
        /// <summary>
        /// The set of CardEvaluatorConfigs used in different Card Evaluation contexts in the game
        /// i.e. BID --> Bidding Phase, Playing Phase
        /// </summary>
        public Dictionary<string, CardEvaluatorConfig> rankValues = new Dictionary<string, CardEvaluatorConfig>();
    }
}
