/*
 * Holds two playout strategies. One returns a random playable card. The other plays Spades
 * greedily, with spades always trump and matched by suit name. The greedy strategy leads its
 * highest-ranked card. When following, it finds the card currently winning the trick, plays the
 * lowest-ranked card that beats it, and otherwise plays the lowest-ranked card.
 */
using System.Collections.Generic;
using LanvaTia.App.Core;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class RandomSimulationStrategy : BaseSimulationStrategy
	{
		public override Card GetSimulationMove(TrickPlayer player, List<Card> playableCards, CardGameManager simulationGame)
		{
			return playableCards[RNG.Range(0, playableCards.Count)];
		}
	}
	public class GreedySpadesSimulation : BaseSimulationStrategy
	{
		/// <summary>
		/// The spade 2 scores 102, so any spade outranks another suit's ace (14). The spade ace
		/// scores 1400 and beats every card.
		/// </summary>
		private int StrengthOfCard(Card card)
		{
			if (card.Suit.name == "spades") {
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

			if (simulationGame.Table.PlayArea.GetCards().Count != 0) {
				cardToBeat = simulationGame.Table.PlayArea.GetCards()[0];
			}
			
			if (cardToBeat == null)
			{
				for (int i = 0; i < playableCards.Count; i++)
				{
					// When leading, keep the highest rank, with the ace as 14. On equal ranks the
					// earlier card in playableCards stays.
					if (cardToPlay == null || StrengthOfCardRank(playableCards[i]) > StrengthOfCardRank(cardToPlay)) {
						cardToPlay = playableCards[i];
					}
				}
			}
			else
			{
				bool playFollowingSuit = (playableCards[0].Suit == cardToBeat.Suit);
				
				Card champCard = cardToBeat;
				
				for (int i = 0; i < simulationGame.Table.PlayArea.GetCards().Count; i++)
				{
					// A card that is neither of the led suit nor a spade cannot take the trick, so
					// it is skipped. The champion starts as the led card itself.
					if (simulationGame.Table.PlayArea.GetCards()[i].Suit == cardToBeat.Suit ||  simulationGame.Table.PlayArea.GetCards()[i].Suit.name == "spades" )
					{
						if (StrengthOfCard(simulationGame.Table.PlayArea.GetCards()[i]) > StrengthOfCard(champCard))
						{
							champCard = simulationGame.Table.PlayArea.GetCards()[i];
						}
					}
				}

				bool mustUseSpades = false;
				for (int i = 0; i < playableCards.Count; i++)
				{
					bool currentCardBeats = false;
					if (playableCards[i].Suit == cardToBeat.Suit ||  playableCards[i].Suit.name == "spades" )
					{
							
						if (StrengthOfCard(playableCards[i]) > StrengthOfCard(champCard))
						{
							mustUseSpades = true;
							currentCardBeats = true;
						}
					}

					// Among cards that win, keeps the lowest; with none, the lowest card is played
					// below.
					if (currentCardBeats && (cardToPlay == null || StrengthOfCardRank(playableCards[i]) < StrengthOfCardRank(cardToPlay)))
					{
						cardToPlay = playableCards[i];
					}
				}

				if (!mustUseSpades)
				{
					//It is best to discard the lowest card since it will have no chance of winning anyway.
					cardToPlay = null;
					for (int i = 0; i < playableCards.Count; i++)
					{
						// On equal ranks the earlier card in playableCards is kept.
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
