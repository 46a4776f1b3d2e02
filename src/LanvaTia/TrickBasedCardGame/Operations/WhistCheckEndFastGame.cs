/*
 * A game state holding no operations, built from an empty array.
 */
namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class WhistCheckEndFastGame : CardGameState
    {
        public WhistCheckEndFastGame() : base(new CardGameOperation[0])
        {
        }
    }
}
