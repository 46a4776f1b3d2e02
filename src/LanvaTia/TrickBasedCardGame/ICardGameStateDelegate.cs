namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Told by a finished state which state comes next.
    /// </summary>
    public interface ICardGameStateDelegate
    {
        void NextState(CardGameState nextState);
    }
}
