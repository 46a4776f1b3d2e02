/*
 * Picks a quick greedy card for simulated trick play, taking the trump suit from the simulation
 * game's round data. When leading, it plays its highest-ranked card. When following, it finds the
 * card currently winning the trick and plays the lowest-ranked card that beats it; if none beats
 * it, it plays the lowest-ranked card.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;
using LanvaTia.App.Core;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class GreedyWhistSimulation : BaseSimulationStrategy
	{
		/// <summary>
		/// Aces count high. The trump ace scores 1400, other trumps 100 plus rank, an off-trump ace
		/// 14, and any other card its rank. So a trump 2 (102) beats an off-trump ace (14).
		/// </summary>
		private int StrengthOfCard(Card card, Suit trumpSuit)
		{
			if (card.Suit == trumpSuit) {
				if (card.Rank == 1) {
					return 1400;
				}
				return 100 + card.Rank;
			}
			if (card.Rank == 1) {
				return 14;
			}
			return card.Rank;
		}
		
		/// <summary>
		/// Ranks a card with the ace as 14 and ignores suit, so trump plays no part when picking
		/// the highest or lowest card.
		/// </summary>
		private int StrengthOfCardRank(Card card)
		{
			if (card.Rank == 1) {
				return 14;
			}
			return card.Rank;
		}
		
		public override Card GetSimulationMove(TrickPlayer player, List<Card> playableCards, CardGameManager simulationGame)
		{
			Card cardToPlay = null;
			Card cardToBeat = null;

			var trumpSuit = simulationGame.RoundData.TrumpSuit;
			if (simulationGame.Table.PlayArea.GetCards().Count != 0) {
				cardToBeat = simulationGame.Table.PlayArea.GetCards()[0];
			}
			
			if (cardToBeat == null)
			{
				for (int i = 0; i < playableCards.Count; i++)
				{
					if (cardToPlay == null || StrengthOfCardRank(playableCards[i]) > StrengthOfCardRank(cardToPlay)) {
						cardToPlay = playableCards[i];
					}
				}
			}
			else
			{
				bool playFollowingSuit = (playableCards[0].Suit == cardToBeat.Suit);
				
				Card champCard = cardToBeat;
				
				// Only cards of the led suit or trump can hold the trick. Starting from the led
				// card, the strongest of these becomes the card to beat.
				for (int i = 0; i < simulationGame.Table.PlayArea.GetCards().Count; i++)
				{
					if (simulationGame.Table.PlayArea.GetCards()[i].Suit == cardToBeat.Suit ||  simulationGame.Table.PlayArea.GetCards()[i].Suit == trumpSuit )
					{
						if (StrengthOfCard(simulationGame.Table.PlayArea.GetCards()[i], trumpSuit) > StrengthOfCard(champCard, trumpSuit))
						{
							champCard = simulationGame.Table.PlayArea.GetCards()[i];
						}
					}
				}

				bool mustUseTrump = false;
				for (int i = 0; i < playableCards.Count; i++)
				{
					bool currentCardBeats = false;
					if (playableCards[i].Suit == cardToBeat.Suit ||  playableCards[i].Suit == trumpSuit )
					{
							
						if (StrengthOfCard(playableCards[i], trumpSuit) > StrengthOfCard(champCard, trumpSuit))
						{
							mustUseTrump = true;
							currentCardBeats = true;
						}
					}

					// Among the winning cards this keeps the lowest by rank alone. If both a trump
					// 3 and a led-suit 10 win, the trump 3 is chosen.
					if (currentCardBeats && (cardToPlay == null || StrengthOfCardRank(playableCards[i]) < StrengthOfCardRank(cardToPlay)))
					{
						cardToPlay = playableCards[i];
					}
				}

				// No playable card wins, so discard the lowest-ranked one. On equal ranks the
				// earlier card is kept.
				if (!mustUseTrump)
				{
					cardToPlay = null;
					for (int i = 0; i < playableCards.Count; i++)
					{
						if (cardToPlay == null || StrengthOfCardRank(playableCards[i]) < StrengthOfCardRank(cardToPlay))
						{
							cardToPlay = playableCards[i];
						}
					}
				}
			}

			return cardToPlay;
		}
	}
}
