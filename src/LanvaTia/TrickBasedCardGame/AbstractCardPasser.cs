namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Decides how many cards are passed, in which direction and to whom.
    /// </summary>
    public abstract class AbstractCardPasser
    {
        public abstract int GetNumberOfCardsToPass();

        public abstract CardPassingConfig.CardPassingStyle GetCurrentPassingStyle(CardGameManager manager);

        public abstract TrickPlayer GetPlayerReceivingPassedCardsFromPlayer(CardGameManager manager, TrickPlayer trickPlayer);
    }
}
