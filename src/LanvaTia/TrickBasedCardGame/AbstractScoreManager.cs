namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Scores tricks and rounds through the score handlers added to it.
    /// </summary>
    public abstract class AbstractScoreManager
    {
        public abstract void AddScoreHandler(ScoreHandler scoreHandler);

        public abstract void CalculateScoreForTrick(CardGameManager manager);

        public abstract void CalculateScoreForRound(CardGameManager manager);
    }
}
