namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Card passing settings read from the CardPassing element; numberOfCardsPassed is unused by
    /// SHUFFLE in the listed forms.
    /// </summary>
    public class CardPassingConfig {
        public bool passingEnabled;                 // <CardPassing> vs. <CardPassing disabled="true"> if not present, default to false
        public int numberOfCardsPassed;             // <CardPassing numberOfCardsPassed="2">
        /* CardPassingStyle
            1) ALTERNATING   <CardPassing cardPassingStyle="ALTERNATING" numberOfCardsPassed="2" />
            2) LEFT/RIGHT/ACROSS   <CardPassing cardPassingStyle="LEFT" numberOfCardsPassed="2" />
            3) SHUFFLE  <CardPassing cardPassingStyle="SHUFFLE" />
            4) ONLY_WINNING_BIDDERS  <CardPassing cardPassingStyle="ONLY_WINNING_BIDDERS" numberOfCardsPassed="2" />
        */
        public CardPassingStyle cardPassingStyle;   // <CardPassing cardPassingStyle="LEFT" numberOfCardsPassed="2" />
        /// <summary>
        /// KEEP appears in the enum but not among the listed XML forms.
        /// </summary>
        public enum CardPassingStyle
        {
            ALTERNATING,  // This is a style of passing cards where players pass to one side, then to another. <CardPassing cardPassingStyle="ALTERNATING" numberOfCardsPassed="2" />
            LEFT,
            RIGHT,
            ACROSS,
            KEEP,
            SHUFFLE,
            ONLY_WINNING_BIDDERS
        }
    }
}
