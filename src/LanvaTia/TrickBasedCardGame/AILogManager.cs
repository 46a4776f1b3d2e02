namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Holder of the AI's log for a game; the manager exposes it and nothing writes to it yet.
    /// </summary>
    public class AILogManager
    {
    }
}
