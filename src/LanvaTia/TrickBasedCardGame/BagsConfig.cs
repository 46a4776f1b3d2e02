/*
 * Plain settings for bag penalties, plus a pairing of them with an end-of-game condition.
 */
namespace LanvaTia.TrickBasedCardGame {
    public class BagsConfig {
        public bool bagsEnabled;

        public int bagAmountForPenalty;
        public int scoreChangeForPenalty;
    }

    public class BagsWithCondition {
        public EndOfGameConfig endGameConfig;
        public BagsConfig bagsConfig;
    }
}
