/*
 * Mutable holder pairing two integer scores with a list of card strings.
 */
using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame
{
	public class ScoreObject
	{
		public int scoreForPlayer;
		public int scoreForOpponents;
		/// <summary>
		/// Starts empty rather than null.
		/// </summary>
		public List<string> cards = new List<string>();
	}
}
