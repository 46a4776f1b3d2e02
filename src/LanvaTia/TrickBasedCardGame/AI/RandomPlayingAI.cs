/*
 * Plays the offered card at an index drawn by RNG.Range over the list's count.
 */
using System.Collections.Generic;
using LanvaTia.App.Core;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class RandomPlayingAI : BaseCardAI
	{
		public override Card DeterminePlay(List<Card> availablePlays)
		{
			return availablePlays[RNG.Range(0, availablePlays.Count)];
		}
	}
}
