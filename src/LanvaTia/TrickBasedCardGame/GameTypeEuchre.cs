namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Euchre rule variants, combined as flags.
    /// </summary>
    [System.Flags]
    public enum GameTypeEuchre
    {
        None = 0,
        StickDealer = 1,
        CanadianLoner = 2
    }
}
