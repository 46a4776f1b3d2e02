namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Deals the players' hands and gathers the cards back into the deck.
    /// </summary>
    public abstract class AbstractDealer
    {
        public abstract void FillPlayersHands(CardGameManager manager);

        public abstract void ReturnAllCardsToDeck(CardGameManager manager);
    }
}
