using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// There are several layers to descriptions of card values:
    ///  1) Rank --> the number value of each cards face value, the highest number is the highest card
    ///  since the card ranks are likely to be unique in most cards games associated with this
    ///  implementation of card evaluators, I describe them as a dictionary of ints with the card ranks as keys,
    /// Note: the backend of this code normally uses a dictionary of cards as key and ints as value to describe the
    /// same info, but a level of abstraction has been added in XML Data Loader to alleviate some complexity for the
    /// game term designer when describing their game via XML
    /// 
    /// The other extreme is
    ///  2) Trumps --> in which each suit is highly dependent on whether or not each suit is the trump suit
    ///  
    /// Where I have chosen to bucket these different layers of descriptions is by using
    /// CardEvaluatorConfig --> is the description of the value of cards based on Rank
    /// CardEvaluatorPerModeConfig --> describes a collection of CardEvaluatorConfigs that will be used depending
    /// on if a certain condition is met (i.e. BidMode, TrumpMode, etc.)
    /// </summary>
    public class CardEvaluatorConfig
    {
        // TrumpMode Fields
        public bool allowTrump;
        /// <summary>
        /// Per-game card value settings: trump options, plain rank values, and per-trump value
        /// overrides.
        /// </summary>
        public string defaultTrumpSuit;   // leave undefined or as blank to ignore
        /// <summary>
        /// When true, the dealers set RoundData.TrumpSuit to the suit of the last card they dealt,
        /// and only if at least one card was dealt.
        /// </summary>
        public bool isTrumpSetToFinalDealtCard; // if true the trump suit will be set to whatever the last card dealt is in the game. i.e. high diamonds rules

        // <cardRank,value>
        public Dictionary<int, int> rankValues = new Dictionary<int, int>();

        // <cardSuit, Dictionary<cardRank,value>>
        public Dictionary<string, Dictionary<string, int>> trumpBasedValueChanges = new Dictionary<string, Dictionary<string, int>>();
    }
}
