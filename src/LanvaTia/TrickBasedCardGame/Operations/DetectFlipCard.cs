/*
 * Completes at once in simulations. Otherwise it reads the deck's top card through GetTopCard, not
 * DrawTopCard, and then completes.
 */
using LanvaTia.CardEngine;
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class DetectFlipCard : CardGameOperation
    {
        public override void Handle(CardGameManager manager)
        {
            if (manager.IsSimulation)
            {
                Complete();
                return;
            }

            Card cardFlipped = manager.Table.Deck.GetTopCard();

            Complete();
        }
    }
}
