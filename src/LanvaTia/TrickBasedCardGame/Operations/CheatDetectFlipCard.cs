/*
 * Outside simulations, checks whether the CHEAT_ENABLE_BENNY preference is 1. If it is, the
 * operation resets it, takes the JOKER_1 card out of the deck and re-adds it through AddCardList.
 * It then reads the top card and completes.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;
using UnityEngine;


namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class CheatDetectFlipCard : CardGameOperation
    {
        public override void Handle(CardGameManager manager)
        {
            if (manager.IsSimulation)
            {
                Complete();
                return;
            }

            int cheatBeingUsed;
            cheatBeingUsed = PlayerPrefs.GetInt("CHEAT_ENABLE_BENNY");
            if (cheatBeingUsed == 1)
            {
                // Setting the preference back to 0 limits the cheat to this one run of the
                // operation until it is set again.
                PlayerPrefs.SetInt("CHEAT_ENABLE_BENNY", 0);
                Card benny = manager.Table.Deck.GetCard("JOKER_1");
                if (benny != null)
                {
                    manager.Table.Deck.RemoveCard(benny);
                    manager.Table.Deck.AddCardList(new List<Card>() { benny });
                }
            }
            Card cardFlipped = manager.Table.Deck.GetTopCard();
            Complete();
        }
    }
}
