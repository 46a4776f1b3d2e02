/*
 * Chooses cards to pass by keeping the numberOfCardsToPass candidates with the highest passing
 * desire, replacing the weakest kept one when a card with higher desire appears.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
    public class HeartsPassingAI : BaseCardAI
    {
        private TrickPlayer m_Player;

        public HeartsPassingAI(TrickPlayer player) : base()
        {
            this.m_Player = player;
        }

        public override List<Card> DetermineCardsToPass(List<Card> availableCardsToPass, int numberOfCardsToPass)
        {
            List<Card> cardsToPass = new List<Card>();
            List<float> cardsToPassValue = new List<float>();

            for (int i = 0; i < availableCardsToPass.Count; i++)
            {
                // Every card's desire is 0.0, so the strict comparison below never replaces a kept
                // card. The result is the first numberOfCardsToPass cards in list order, or all of
                // them if fewer are available.
                float passingDesire = 0.0f;

                if (cardsToPass.Count < numberOfCardsToPass)
                {
                    cardsToPass.Add(availableCardsToPass[i]);
                    cardsToPassValue.Add(passingDesire);
                }
                else
                {
                    // Finds the kept card with the smallest desire, the earliest one on ties.
                    int smallestCardValueIndex = 0;
                    float smallestCardValue = cardsToPassValue[0];

                    for (int j = 0; j < cardsToPassValue.Count; j++)
                    {
                        if (cardsToPassValue[j] < smallestCardValue)
                        {
                            smallestCardValueIndex = j;
                            smallestCardValue = cardsToPassValue[j];
                        }
                    }

                    if (passingDesire > smallestCardValue)
                    {
                        cardsToPassValue[smallestCardValueIndex] = passingDesire;
                        cardsToPass[smallestCardValueIndex]      = availableCardsToPass[i];
                    }
                }
            }

            return cardsToPass;
        }
    }
}
