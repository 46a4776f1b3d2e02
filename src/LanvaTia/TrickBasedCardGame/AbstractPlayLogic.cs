/*
 * Abstract rules of play that a CardGameManager is passed to: who leads the first trick, which
 * cards a player may play, whose turn follows, and who leads after a completed trick.
 * Implementations also keep per-card overrides, keyed by UniqueID, that make a card always
 * playable, and these are cleared all at once.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Rules of play: who leads, which cards may be played, and whose turn comes next.
    /// </summary>
    public abstract class AbstractPlayLogic
    {
        public abstract int DetermineStartingPlayerForFirstTrick(CardGameManager manager);

        public abstract List<Card> DeterminePlayableCards(CardGameManager manager, TrickPlayer player);

        public abstract TrickPlayer GetNextPlayer(CardGameManager manager, TrickPlayer player);

        public abstract void CardPlayed(CardGameManager manager, TrickPlayer player, Card card);

        public abstract void SetLeadingPlayer(CardGameManager manager, TrickCompleteInformation trickCompleteInfo);

        public abstract void SetCustomPlayabilityOfCard(string uniqueId, bool alwaysPlayable);

        public abstract void ClearCustomPlayabilities();
    }
}
