/*
 * Gives the bidding player's team a bonus trick count of 1 and calls AddCardsToWonTricksPile with
 * null for that player, then completes. If no player is found at the bid index, it only completes.
 */
using LanvaTia.TrickBasedCardGame.Operations;

namespace LanvaTia.TrickBasedCardGame
{
    public class WhistSetupGameplay : CardGameOperation
    {
        public override void Handle(CardGameManager manager)
        {
            TrickPlayer playerWhoBid = manager.GetPlayerAtIndex(manager.BidManager.playerIndex);
            if (playerWhoBid != null)
            {
                playerWhoBid.Team.BonusTrick = 1;
                playerWhoBid.AddCardsToWonTricksPile(null);
            }

            Complete();
        }
    }
}
