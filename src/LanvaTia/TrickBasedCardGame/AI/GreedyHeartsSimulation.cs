/*
 * Picks each simulated player's move during playouts with fixed greedy hearts rules, ranking cards
 * by StrengthOfCard with aces high. A leader plays its weakest card. A player judged unable to
 * follow plays Q_SPADES, else its strongest heart, else its strongest card. A player who follows
 * plays the strongest card still under the best card of the led suit, and when none is under, it
 * plays highest if three cards are down and lowest otherwise.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
    // Simulation Strategy to simulate a game of hearts where everyone is greedy
    // who wants the least amount of hearts. We can use this in our ISMCTS strategy to
    // simulate possible card states and find out most likely outcomes.
    public class GreedyHeartsSimulation : BaseSimulationStrategy
    {
        public GreedyHeartsSimulation() : base()
        {

        }

        /// <summary>
        /// Aces become 14 so they outrank kings; every other card keeps its rank, for example 13
        /// for a king and 2 for a two.
        /// </summary>
        private int StrengthOfCard(Card card)
        {
            if (card.Rank == 1)
            {
                return 14;
            }
            else
            {
                return card.Rank;
            }
        }

        // Simulation move strategy.
        public override Card GetSimulationMove(TrickPlayer player, List<Card> playableCards, CardGameManager simulationGame)
        {
            Card moveToPlay = null;

            Card leadCard = null;

            // The first card in the play area is taken as the lead; an empty area means this
            // player leads.
            if(simulationGame.Table.PlayArea.GetCards().Count != 0) {
                leadCard = simulationGame.Table.PlayArea.GetCards()[0];
            }

            // Leading: play the weakest playable card, the first seen on ties.
            if (leadCard == null)
            {
                for (int i = 0; i < playableCards.Count; i++)
                {
                    if (moveToPlay == null || StrengthOfCard(playableCards[i]) < StrengthOfCard(moveToPlay))
                    {
                        moveToPlay = playableCards[i];
                    }
                }
            }
            else
            {
                // Following is judged by the first playable card's suit only. This assumes
                // playableCards is non-empty and is either all of the led suit or none of it.
                bool hasSuit = (playableCards[0].Suit == leadCard.Suit);
                if (!hasSuit)
                {
                    // Not following: Q_SPADES goes first whenever it is playable, found by its
                    // UniqueID.
                    if (CardSetUtils.DoesSetIncludeCard(playableCards, "Q_SPADES"))
                    {
                        for (int i = 0; i < playableCards.Count; i++)
                        {
                            if (playableCards[i].UniqueID == "Q_SPADES")
                            {
                                moveToPlay = playableCards[i];
                                break;
                            }
                        }
                        
                    }
                    else if (CardSetUtils.NumberOfCardsInSetOfSuit(playableCards, "hearts") > 0)
                    {
                        // Otherwise the highest heart is dumped, for example the ace (14) over the
                        // queen (12).
                        for (int i = 0; i < playableCards.Count; i++)
                        {
                            if (playableCards[i].Suit.name != "hearts")
                            {
                                continue;
                            }

                            if (moveToPlay == null || StrengthOfCard(playableCards[i]) > StrengthOfCard(moveToPlay))
                            {
                                moveToPlay = playableCards[i];
                            }
                        }
                    }
                    else
                    {
                        // No hearts either: play the strongest card of any suit.
                        for (int i = 0; i < playableCards.Count; i++)
                        {
                            if (moveToPlay == null || StrengthOfCard(playableCards[i]) > StrengthOfCard(moveToPlay))
                            {
                                moveToPlay = playableCards[i];
                            }
                        }
                    }
                }
                else
                {
                    // Finds the strongest card of the led suit played so far; off-suit cards
                    // already in the trick are ignored.
                    Card currentWinningPlayedCard = leadCard;

                    for (int i = 0; i < simulationGame.Table.PlayArea.GetCards().Count; ++i)
                    {
                        if(simulationGame.Table.PlayArea.GetCards()[i].Suit == leadCard.Suit)
                        {
                            if(StrengthOfCard(simulationGame.Table.PlayArea.GetCards()[i]) > StrengthOfCard(currentWinningPlayedCard))
                            {
                                currentWinningPlayedCard = simulationGame.Table.PlayArea.GetCards()[i];
                            }
                        }
                    }

                    bool hasCardUnderCurrentWinningPlayedCard = false;

                    // Picks the strongest card still below the current winner. Example: a 7 is led
                    // and a king and a 3 follow, with a hand of 9 and ace; the winner is the king
                    // (13), and the 9 is the only card under it, so the 9 is played.
                    for (int i = 0; i < playableCards.Count; i++)
                    {
                        if (StrengthOfCard(playableCards[i]) < StrengthOfCard(currentWinningPlayedCard))
                        {
                            hasCardUnderCurrentWinningPlayedCard = true;
                        }
                        else
                        {
                            continue;
                        }

                        if (moveToPlay == null || StrengthOfCard(playableCards[i]) > StrengthOfCard(moveToPlay))
                        {
                            moveToPlay = playableCards[i];
                        }
                    }

                    // No card can duck, so the choice depends on how many cards are down. Example:
                    // holding 10 and ace against a winning king, the 10 goes after two plays and
                    // the ace after three.
                    if (!hasCardUnderCurrentWinningPlayedCard)
                    {
                        moveToPlay = null;

                        bool canLoseByPlayingHighestCard = false;

                        if(simulationGame.Table.PlayArea.NumberOfCards == 3) // Last to play and the trick is taken anyway, play highest.
                        {
                            canLoseByPlayingHighestCard = true;
                        }

                        if (canLoseByPlayingHighestCard)
                        {
                            for (int i = 0; i < playableCards.Count; i++)
                            {
                                if (moveToPlay == null || StrengthOfCard(playableCards[i]) > StrengthOfCard(moveToPlay))
                                {
                                    moveToPlay = playableCards[i];
                                }
                            }
                        }
                        else // Otherwise play lowest
                        {
                            for (int i = 0; i < playableCards.Count; i++)
                            {
                                if (moveToPlay == null || StrengthOfCard(playableCards[i]) < StrengthOfCard(moveToPlay))
                                {
                                    moveToPlay = playableCards[i];
                                }
                            }
                        }
                    }
                }
            }

            return moveToPlay;
        }
    }
}
