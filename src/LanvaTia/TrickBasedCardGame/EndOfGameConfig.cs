/*
 * Settings for ending a game on points or rounds, with isSatisfy testing a value against a
 * threshold or a pair of bounds.
 */
namespace LanvaTia.TrickBasedCardGame
{
    public class EndOfGameConfig
    {
        public enum WinCondition {
            Point,
            Round
        }
        public enum CompareCondition {
            GreaterOrEqual,
            LessOrEqual,
            Range
        }

        public WinCondition winCondition;
        public CompareCondition compareCondition;
        public int value;

        // In case Range CompareCondition
        public int maxValue;
        public int minValue;

        public bool isSatisfy(int compareValue) {
            switch (compareCondition) {
                case CompareCondition.GreaterOrEqual:
                    return compareValue >= value;
                case CompareCondition.LessOrEqual:
                    return compareValue <= value;
                case CompareCondition.Range:
                    // Satisfied when the value is at or beyond either bound. With minValue 0 and
                    // maxValue 100, -5 and 100 give true and 50 gives false.
                    return compareValue <= minValue || compareValue >= maxValue;
                default:
                    return false;
            }
        }
    }
}
