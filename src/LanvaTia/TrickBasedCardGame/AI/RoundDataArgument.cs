/*
 * Stores a round's bids, won-trick counts, trick history, dealer, trump, trick number and bid
 * count, with each player replaced by its index. Copy reads a RoundData. Fill writes into another
 * game's RoundData and turns each index back into that game's player through GetPlayerAtIndex.
 * Both games therefore need the same players at the same indices.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class RoundDataArgument
	{
		public string cardBeenBroken = string.Empty;

		public Dictionary<int, Bid> playersBids = new Dictionary<int, Bid>();

		public int trickNumber = 1;

		public int numberOfTimesAPlayerHasBid = 0;

		public Dictionary<int, int> numberOfWonTricks = new Dictionary<int, int>();

		private Suit m_TrumpSuit;

		private int m_Dealer;

		private List<Dictionary<int, Card>> m_TrickHistory = new List<Dictionary<int, Card>>();

		/// <summary>
		/// Every collection is cleared first. Dictionary.Add throws on a key that is already
		/// present, and repeated copies would otherwise mix two rounds.
		/// </summary>
		public void Copy(RoundData src)
		{
			cardBeenBroken = src.cardBeenBroken;
			trickNumber = src.trickNumber;
			numberOfWonTricks.Clear();
			playersBids.Clear();
			m_TrickHistory.Clear();

			m_Dealer = src.GetDealer().GetIndex();
			m_TrumpSuit = src.TrumpSuit;
			numberOfTimesAPlayerHasBid = src.numberOfTimesAPlayerHasBid;

			foreach (var kp in src.playersBids)
			{
				playersBids.Add(kp.Key.GetIndex(), kp.Value);
			}

			foreach (var kp in src.numberOfWonTricks)
			{
				numberOfWonTricks.Add(kp.Key.GetIndex(), kp.Value);
			}

			// Trick history keeps its order: entry i is trick i, and it maps each player's index
			// to the card that player played.
			for (int i = 0; i < src.TrickHistory.Count; i++)
			{
				m_TrickHistory.Add(new Dictionary<int, Card>());
				foreach (var kp in src.TrickHistory[i])
				{
					m_TrickHistory[i].Add(kp.Key.GetIndex(), kp.Value);
				}
			}
		}

		/// <summary>
		/// Fill mirrors Copy. The destination's collections are cleared before refilling, for the
		/// same Add reason.
		/// </summary>
		public void Fill(RoundData dest, CardGameManager destGame)
		{
			dest.cardBeenBroken = cardBeenBroken;
			dest.trickNumber = trickNumber;
			dest.numberOfWonTricks.Clear();
			dest.playersBids.Clear();
			dest.TrickHistory.Clear();
			
			dest.SetDealer(destGame.GetPlayerAtIndex(m_Dealer));
			dest.TrumpSuit = m_TrumpSuit;
			dest.numberOfTimesAPlayerHasBid = numberOfTimesAPlayerHasBid;

			foreach (var kp in playersBids)
			{
				dest.playersBids.Add(destGame.GetPlayerAtIndex(kp.Key), kp.Value);
			}

			foreach (var kp in numberOfWonTricks)
			{
				dest.numberOfWonTricks.Add(destGame.GetPlayerAtIndex(kp.Key), kp.Value);
			}

			for (int i = 0; i < m_TrickHistory.Count; i++)
			{
				dest.TrickHistory.Add(new Dictionary<TrickPlayer, Card>());
				foreach (var kp in m_TrickHistory[i])
				{
					dest.TrickHistory[i].Add(destGame.GetPlayerAtIndex(kp.Key), kp.Value);
				}
			}
		}
	}
}
