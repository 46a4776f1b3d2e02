using System.Collections.Generic;
using UnityEngine;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Point rules for a round: per-card values, card sets, trick counts per team type, bids and
    /// bid types, plus bags.
    /// </summary>
    public class ScoringConfig {
        // flag determines if a ScoreObject defining a Score for a set of cards should be unioned with a starndard Scoring implementation
        public bool scoringSetExcludesStandardScoring;
        public int scorePerOverbidTrick;
        public Dictionary<string, int> scoreForCardsInWonTricks = new Dictionary<string, int>();
        public List<ScoreObject> scoreForSetsOfCardsInWonTricks = new List<ScoreObject>();
        /// <summary>
        /// Team type, then number of tricks won, maps to a score.
        /// </summary>
        public Dictionary<Team.TeamType, Dictionary<int, int>> scoreForNumberOfTricks = new Dictionary<Team.TeamType, Dictionary<int, int>>();
        // scoresForBids contains <# of tricks bid, point value for each trick bid >
        public Dictionary<int, int> scoresForBid = new Dictionary<int, int>();
        public Dictionary<string, int> scoresForBidType = new Dictionary<string, int>(); // Containts score for type of bid, example: NilBid, BlindNilBid
        public BagsConfig bagsConfig = new BagsConfig();
    }
}
