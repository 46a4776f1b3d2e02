namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Extra animation shown when a given card is played.
    /// </summary>
    public enum CardPlayingAnimType
    {
        None,
        HighlightSuit
    }
}
