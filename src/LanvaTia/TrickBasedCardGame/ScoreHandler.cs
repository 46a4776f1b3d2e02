/*
 * Abstract per-team scoring hooks, one for a trick and one for a round.
 */
namespace LanvaTia.TrickBasedCardGame
{
    public abstract class ScoreHandler
    {
        public abstract void CalculateScoreForTrick(Team team, CardGameManager manager);

        public abstract void CalculateScoreForRound(Team team, CardGameManager manager);
    }
}
