using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Cards that the cheat dealer hands to one seat before dealing the rest normally.
    /// </summary>
    public class CardDealerTemplate
    {
        public int playerIndex;
        public List<string> cardIds = new List<string>();
    }
}
