namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Told when an operation of a state is complete.
    /// </summary>
    public interface ICardGameOperationDelegate
    {
        void OperationComplete();
    }
}
