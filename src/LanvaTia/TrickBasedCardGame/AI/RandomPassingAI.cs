/*
 * Passes a random set of distinct cards. It works on a copy of the offered list so the caller's
 * list is untouched. It picks an index through RNG.Range and removes each chosen card so that none
 * is picked twice.
 */
using System.Collections.Generic;
using LanvaTia.App.Core;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class RandomPassingAI : BaseCardAI
	{

		public override List<Card> DetermineCardsToPass(List<Card> availableCardsToPass, int numberOfCardsToPass)
		{
			List<Card> toPass = new List<Card>();
			List<Card> availablecards = new List<Card>();

			for (int i = 0; i < availableCardsToPass.Count; i++)
			{
				availablecards.Add(availableCardsToPass[i]);
			}
			
			for (int i = 0; i < numberOfCardsToPass; i++)
			{
				Card card = availablecards[RNG.Range(0, availablecards.Count)];
				toPass.Add(card);
				availablecards.Remove(card);
			}
			return toPass;
		}
	}
}
