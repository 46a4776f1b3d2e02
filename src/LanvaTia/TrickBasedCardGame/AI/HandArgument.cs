/*
 * Stores a hand's cards as a list and can rebuild a hand from it. Each card is taken out of the
 * given deck so that it is not in both places.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class HandArgument
	{
		public List<Card> Cards = new List<Card>();

		public void Copy(Hand srcHand)
		{
			Cards.Clear();
			Cards.AddRange(srcHand.GetCards());
		}

		public void Fill(Hand destHand, Deck deckToDrawFrom)
		{
			destHand.Clear();
			for (int i = 0; i < Cards.Count; i++)
			{
				var card = Cards[i];
				deckToDrawFrom.RemoveCard(card);
				destHand.AddCard(card);
			}
		}
	}
}
