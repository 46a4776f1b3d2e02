using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Decides which card of the play area wins the trick.
    /// </summary>
    public abstract class AbstractCardEvaluator
    {
        public abstract int DetermineTrickWinner(CardGameManager manager);

        public abstract Card GetWinningCard(CardGameManager manager);

        public abstract void SetCustomCardStrength(string uniqueId, int newRank, bool isTrump);

        public abstract void ClearCustomCardStrengths();
    }
}
