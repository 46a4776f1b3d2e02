using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
    /// <summary>
    /// A computer player's decisions; each AI overrides the ones it makes and leaves the others
    /// returning nothing.
    /// </summary>
    public abstract class BaseCardAI
    {
        public virtual Card DeterminePlay(List<Card> availablePlays)
        {
            return null;
        }

        public virtual Bid DetermineBid(List<Bid> availableBids)
        {
            return null;
        }

        public virtual List<Card> DetermineCardsToPass(List<Card> availableCardsToPass, int numberOfCardsToPass)
        {
            return null;
        }
    }
}
