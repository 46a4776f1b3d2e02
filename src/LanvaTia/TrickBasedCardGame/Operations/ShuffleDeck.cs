/*
 * Shuffles the table deck; in simulations the deck is left untouched and the operation just
 * completes.
 */
namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class ShuffleDeck : CardGameOperation
    {
        public ShuffleDeck()
        {
            
        }

        public override void Handle(CardGameManager manager)
        {
            if (manager.IsSimulation)
            {
                Complete();
                return;
            }
            
            manager.Table.Deck.Shuffle();
            Complete();
        }
    }
}
