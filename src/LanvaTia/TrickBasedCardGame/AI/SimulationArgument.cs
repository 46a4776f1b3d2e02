/*
 * Stores a whole game so it can be restored into a simulation game. Copy first pools every card
 * the game holds (deck, hands, won-trick piles and play area) into one list. It then records each
 * player's hand and won pile, the play area, round data, scores and the active player. Fill loads
 * the full pool into the destination deck. Each hand, pile and play-area Fill then pulls its own
 * cards out of that deck, leaving only the undealt cards.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class SimulationArgument
	{
		public int activePlayerIndex;
		public List<Card> deck = new List<Card>();
		public PileArgument playArea = new PileArgument();
		public List<PileArgument> playerPiles = new List<PileArgument>();
		public List<HandArgument> hands = new List<HandArgument>();
		public RoundDataArgument roundData = new RoundDataArgument();

		public RoundScoreArgument roundScore = new RoundScoreArgument();

		public void Copy(CardGameManager source)
		{
			deck.Clear();
			deck.AddRange(source.Table.Deck.GetCards());
			for (int i = 0; i < source.Players.Count; i++)
			{
				deck.AddRange(source.Players[i].GetHand().GetCards());
				deck.AddRange(source.Players[i].GetWonTricksPile().GetCards());
			}
			deck.AddRange(source.Table.PlayArea.GetCards());
			playerPiles.Clear();
			hands.Clear();
			for (int i = 0; i < source.Players.Count; i++)
			{
				var player = source.Players[i];
				PileArgument pileArg = new PileArgument();
				HandArgument handArg = new HandArgument();
				pileArg.Copy(player.GetWonTricksPile(), source);		
				handArg.Copy(player.GetHand());
				playerPiles.Add(pileArg);
				hands.Add(handArg);
			}

			playArea.Copy(source.Table.PlayArea, source);
			roundData.Copy(source.RoundData);
			roundScore.Copy(source.RoundScore);
			
			activePlayerIndex = source.activePlayerIndex;
		}

		public void Fill(CardGameManager dest)
		{
			dest.Table.Deck.Clear();
			dest.Table.Deck.AddCardList(deck);
			for (int i = 0; i < dest.Players.Count; i++)
			{
				var player = dest.Players[i];
				// The lists were built in Players order but are read by GetIndex. A player's index
				// must therefore equal its position in Players.
				var pile = playerPiles[player.GetIndex()];
				var hand = hands[player.GetIndex()];
				pile.Fill(player.GetWonTricksPile(), dest);
				hand.Fill(player.GetHand(), dest.Table.Deck);
			}
				
			playArea.Fill(dest.Table.PlayArea, dest);
			
			roundData.Fill(dest.RoundData, dest);
			roundScore.Fill(dest.RoundScore);
			
			dest.activePlayerIndex = activePlayerIndex;
		}
	}
}
