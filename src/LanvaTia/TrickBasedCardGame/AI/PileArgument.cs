/*
 * Stores a pile's cards in order, together with the index of the player who put each one. The
 * index lets the pile be rebuilt in another game. Fill clears the target pile and re-adds each
 * card in the same order. It removes the card from that game's deck first and maps the index
 * through destGame.Players.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class PileArgument
	{
		public List<Card> Cards = new List<Card>();
		public Dictionary<Card, int> CardPlayers = new Dictionary<Card, int>();

		public void AddCard(Card card, int playerIdx)
		{
			Cards.Add(card);
			// Dictionary.Add throws if the same card is added twice, so a pile holds each card at
			// most once.
			CardPlayers.Add(card, playerIdx);
		}

		public void Copy(Pile srcPile, CardGameManager srcGame)
		{
			Cards.Clear();
			CardPlayers.Clear();
			for (int i = 0; i < srcPile.GetCards().Count; i++)
			{
				var card = srcPile.GetCards()[i];
				CardPlayer player = srcPile.GetPlayerForCard(card);
				int playerIdx = srcGame.GetTrickPlayerForCardPlayer(player).GetIndex();
				AddCard(card, playerIdx);
			}
		}

		public void Fill(Pile destPile, CardGameManager destGame)
		{
			destPile.Clear();
			
			for (int i = 0; i < Cards.Count; i++)
			{
				var card = Cards[i];
				int playerIdx = CardPlayers[card];
				destGame.Table.Deck.RemoveCard(card);
				destPile.AddCard(card, destGame.Players[playerIdx].cardPlayer);
			}
		}
	}
}
