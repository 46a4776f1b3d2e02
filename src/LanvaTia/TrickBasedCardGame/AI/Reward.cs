/*
 * Counts how often each of four players finished first, second, third and fourth across simulated
 * games. Increase takes one game's finishing places, indexed by player, and raises each player's
 * counter. Renew sets every counter back to zero between runs. Info and InfoAt format the counts
 * as text.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine.Assertions;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class Reward
	{
		public class PlayerSumary
		{
			public int nFirst;
			public int nSecond;
			public int nThird;
			public int nFourth;

			public void Renew()
			{
				nFirst = 0;
				nSecond = 0;
				nThird = 0;
				nFourth = 0;
			}
			/// <summary>
			/// Places start at 1. Any value outside 1 to 4 is logged as an error and not counted.
			/// </summary>
			public void IncreaseAt(int position)
			{
				switch (position)
				{
					case 1:
						nFirst++;
						break;
					case 2:
						nSecond++;
						break;
					case 3:
						nThird++;
						break;
					case 4:
						nFourth++;
						break;
					default:
						UnityEngine.Debug.LogErrorFormat($"Out of range {position}");
						break;
				}	
			}
		}
		public List<PlayerSumary> sumary = new List<PlayerSumary>
		{
			new PlayerSumary(), new PlayerSumary(), new PlayerSumary(), new PlayerSumary()
		};

		public PlayerSumary Sumary(int playerIdx)
		{
			return sumary[playerIdx];
		}

		public void Renew()
		{
			for (int i = 0; i < sumary.Count; i++)
				sumary[i].Renew();
		}

		/// <summary>
		/// ranks[i] is player i's place. For example, [2,1,4,3] adds one to player 0's seconds and
		/// to player 1's firsts. A list longer than four indexes past the four summaries and
		/// throws.
		/// </summary>
		public void Increase(List<int> ranks)
		{
			for (int i = 0; i < ranks.Count; i++)
				Sumary(i).IncreaseAt(ranks[i]);
		}

		public string Info
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < sumary.Count; i++)
				{
					var ithSumary = sumary[i];
					sb.AppendLine($"Player {i}:  1st {ithSumary.nFirst} - 2nd {ithSumary.nSecond} - 3rd {ithSumary.nThird} - 4th {ithSumary.nFourth}");
				}
					
				return sb.ToString();
			}
		}

		public string InfoAt(int idx)
		{
			StringBuilder sb = new StringBuilder();
			var ithSumary = sumary[idx];
			sb.AppendLine($"Player {idx}:  1st {ithSumary.nFirst} - 2nd {ithSumary.nSecond} - 3rd {ithSumary.nThird} - 4th {ithSumary.nFourth}");
			return sb.ToString();
		}
	}
}
