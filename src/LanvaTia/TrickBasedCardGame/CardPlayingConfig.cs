using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Rules for leading and playing cards: who leads the first trick, which suit must be broken,
    /// follow-suit, and per-trick card limits.
    /// </summary>
    public class CardPlayingConfig {
        /// <summary>
        /// Compared by suit name; null or empty turns suit breaking off. The suit may still be led
        /// when the hand holds only that suit.
        /// </summary>
        public string suitThatMustBeBroken;             // how do you break spades?  The rule is that you can't lead hearts until spades are broken. <SuitBreaking suitThatMustBeBroken="SPADES" />

        // Color of card determines trick winner, players must follow same suit as lead unless void
        public bool playersMustFollowSuit;              // <PlayersMustFollowSuit />
        public bool winnerOfTrickLeads;                 // <WinnerOfTrickLeadsTrick />

        /// <summary>
        /// ClassicPlayLogic handles only HOLDING_SPECIFIC_CARD and ORDER_OF_PLAY; other values make
        /// it return -1.
        /// </summary>
        public enum LeadingPlayerChosen
        {
            HOLDING_SPECIFIC_CARD,
            ORDER_OF_PLAY,   // left of dealer   <LeadingPlayerChosen orderOfPlay="left"/> <LeadingPlayerChosen orderOfPlay="right"/>
            WINNING_BIDDER, // <LeadingPlayerChosen condition="winningBidder"/>
            SPECIFIC_TABLE_POSITION
        };
        public LeadingPlayerChosen leadingPlayerChosen;               // <LeadingPlayerChosen condition="holdsSpecificCard" specificCard="C:2" />
        /// <summary>
        /// Matched against Card.UniqueID, so it must use the same ID format.
        /// </summary>
        public string leadingPlayerHoldsCard;   // The specific card != null when <LeadingPlayerChosen condition="holdsSpecificCard" specificCard="C:2" />

        // default playing order is left but for some games might play right, e.g. Suicide King
        public bool playIsClockwise;    // <playingOrder playIsClockwise="true" />

        /// <summary>
        /// Keyed by RoundData.trickNumber. Listed cards are blocked on that trick only while the
        /// hand also holds a card not on the list.
        /// </summary>
        public Dictionary<int, List<string>> trickRestrictedCards = new Dictionary<int, List<string>>();   // trick number < restricted card IDs
        /// <summary>
        /// Keyed by trick number; when the play area is empty, only the card with this UniqueID may
        /// be led on that trick.
        /// </summary>
        public Dictionary<int, string> specificLeadingCards = new Dictionary<int, string>();   // trick number < restricted card IDs  ---- these are the cards that can only be led
        public Dictionary<string, CardPlayingAnimType> cardPlayingAnim = new Dictionary<string, CardPlayingAnimType>();

        // to determine how many cards the player have per-round in the deal.
        public int numberOfCardsInHand;
    }
}
