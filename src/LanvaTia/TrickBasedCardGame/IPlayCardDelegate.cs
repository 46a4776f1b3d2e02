using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Told when the player it waits on plays a card.
    /// </summary>
    public interface IPlayCardDelegate
    {
        void PlayCard(TrickPlayer player, Card card);
    }
}
