/*
 * Chooses an AI player's card from the child nodes of a search-tree summary, scoring each playable
 * card by how often its simulations finished in each place. In trump games it then breaks ties
 * using the cards on the table and card strength. DifficultyModel and LevelConfig hold tuning
 * values, and CardPredict pairs a card with its score for the tie pass. SuitChecker spots joker
 * suits by name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Facebook.Unity;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.TrickBasedCardGame.AI;
using LanvaTia;
using LanvaTia.CardEngine;
using System;

namespace Hearts.AI{
    public class DifficultyModel
    {
			public CardGameAI.BaseDifficulty baseDifficulty = CardGameAI.BaseDifficulty.MEDIUM;
			public float timid = 1;
			public float bold = 1;
			public float tactical = 1;
			public float fallbackThreshold = 0;
			public int stmBlockQueenThreshold = 8;
			public int stmBlockHeartThreshold = 5;
			public float interestInLeadingSpadesWithQueen = 1;
			public float interestInLeadingSpadesWithoutQueen = 1;
			public int shootTheMoonLosingTrickThreshold = 5;
			public int switchToShootingTheMoonThreshold = 8;		
			public int numberSimulation = 100;
			public int queenLocationCheatLevel = 0;
			public bool cardPassingOptimizationCheat  = false;

    } 

	/// <summary>
	/// Holds one playable card with the score Determine gave it, so ties at the top score can be
	/// collected afterwards.
	/// </summary>
	public class CardPredict{
		public Card card;
		public float value;
		public CardPredict(Card c ,float v){
			this.card = c;
			this.value = v;
		}
	}

    [System.Serializable]
    public class LevelConfig {
		public enum Strategy{
			Individual ,
			Cooperation
		}

		public int playerIndex;
        public Strategy strategy;
        public float firstWeight;
        public float secondWeight;
        public float thirdWeight;
        public float fourthWeight;
        public int minSimulation;
        public float potentialCard;
        public float playerInsight;
        public float kittyCard;
        public ScriptUtils.FloatRange addMoreCard;

        /// <summary>
        /// Only child nodes whose key is in the player's playable cards are scored. Each place rate
        /// (place count / visits) is weighted, and the total is divided by the absolute weight sum.
        /// Example: 100 visits with places 50/30/20/0 and weights 4/3/2/1 give 0.5*4 + 0.3*3 +
        /// 0.2*2 = 3.3, and 3.3 / 10 = 0.33.
        /// </summary>
        public Card Determine(Node sumary,TrickPlayer player, CardGameManager cardGameManager)
        {
		
			List<Card> playableCards = player.GetPlayableCards();
			Card result = null;
			float maxValue = float.MinValue;
			// Cooperation reads rewards at index 0 instead of the player's own seat.
			int playerIndex = strategy == Strategy.Individual ? player.GetIndex() : 0;
			var cardPredicts = new List<CardPredict>();
			var sb = new System.Text.StringBuilder();
			sb.AppendLine($"--------------- Player {player.GetIndex()} ---------------");
			foreach (var node in sumary.childNodes)
			{
				if (playableCards.Contains(node.Key))
				{
					var sum = node.Value.reward.Sumary(playerIndex);
					float r1Score = (float)sum.nFirst / node.Value.visits;
					float r2Score = (float)sum.nSecond / node.Value.visits;
					float r3Score = (float)sum.nThird / node.Value.visits;
					float r4Score = (float)sum.nFourth / node.Value.visits;
					float score = r1Score * firstWeight + r2Score * secondWeight + r3Score * thirdWeight + r4Score * fourthWeight;
					var value =score / Mathf.Abs(firstWeight + secondWeight + thirdWeight + fourthWeight);
					sb.AppendLine($" Card {node.Key.UniqueID} E: {value}  | {node.Value.reward.InfoAt(playerIndex)}");
					// The strict comparison keeps the earliest node among equal scores, which is
					// the card returned when no trump suit is set.
					if (value > maxValue)
					{
						result = node.Key;
						maxValue = value;
					}
					cardPredicts.Add(new CardPredict(node.Key, value));
				}
			}

		
			var sub = cardGameManager.BidManager.subRank;
			// Exact float equality gathers every card that shares the top score.
			var listResult = cardPredicts.Where(p=>p.value == maxValue).Select(p=>p.card).ToList();
			if (cardGameManager.RoundData.TrumpSuit != null)
			{
				listResult = cardGameManager.SortCard(listResult,sub);
			}
			else
			{
				return result;
			}
			var cardInTables = cardGameManager.SortCard(cardGameManager.Table.PlayArea.GetCards(),sub);
			// With nothing played yet, the last card in the sorted tie list is led.
			if(cardInTables.Count == 0){
				result =listResult.Last();
			}
			else{
				var higherCard = cardInTables.Last();
				// Finds who played the highest table card by matching it in the latest trick
				// history entry.
				var higherCardPlayer = cardGameManager.RoundData.TrickHistory.Last().Where(p=>p.Value == higherCard).Select(p=>p.Key).First();
				// If a teammate holds the highest card, the first card in the sorted tie list is
				// played. Otherwise the last tied card is tested against that table card: if the
				// table card beats it, the first is played, else the last.
				if(higherCardPlayer.Team == player.Team){
					result = listResult.First();
				}
				else{
					var biggestCard = listResult.Last();
					string trumpSuitName = cardGameManager.RoundData.TrumpSuit.name; 
					bool isBigger = IsCardBigger(higherCard, biggestCard, trumpSuitName, cardGameManager);
					result =isBigger  ? listResult.First() : listResult.Last();
				}
			}

			// Reaching here with no result means no scored node matched a playable card, so both
			// lists are logged for comparison.
			if (result == null)
			{
				Debug.LogErrorFormat("WTF  Node Count {0}  - Playables Count {1}", sumary.childNodes.Count, playableCards.Count);
				foreach(var childNode in sumary.childNodes)
				{
					Debug.LogErrorFormat("Node {0}", childNode.Key.UniqueID);
				}
				foreach (var playableCard in playableCards)
				{
					Debug.LogErrorFormat("PlayableCards {0}", playableCard.UniqueID);
				}
			}
			else
			{
				sb.AppendLine($"Visit {sumary.visits} - Card Choose {result.UniqueID} ");
			}
			return result;
        }


		/// <summary>
		/// A trump always beats a non-trump, and card2 of another plain suit never beats card1;
		/// otherwise the stronger value wins, and equal values count as not bigger.
		/// </summary>
		private bool IsCardBigger(Card card1, Card card2, string trumpSuit, CardGameManager cardGameManager)
		{
			int card1Value = GetCardStrenght(card1, cardGameManager, trumpSuit);
			int card2Value = GetCardStrenght(card2, cardGameManager, trumpSuit);

			if (card1.Suit.name.Equals(trumpSuit))
			{
				if (card2.Suit.name.Equals(trumpSuit))
					return card1Value > card2Value;
				else
					return true;
			}else if (card2.Suit.name.Equals(trumpSuit))
			{
				return false;
			}else if (card1.Suit.name != card2.Suit.name && !SuitChecker.IsJokerSuit(card2.Suit.name))
			{
				return true;
			}else if (card1Value > card2Value)
			{
				 return true;
			}

			return false;
		}

		/// <summary>
		/// Trump cards take their strength from the evaluator's per-trump table keyed by UniqueID.
		/// All other cards use the plain rank value.
		/// </summary>
		private int GetCardStrenght(Card card, CardGameManager cardgameManager, string trumpSuit)
		{

			int cardValue = 0;
			if (card.Suit.name.Equals(trumpSuit))
			{
				cardValue = cardgameManager.GetCurrentCardEvaluator().trumpBasedValueChanges[trumpSuit][card.UniqueID];
			}
			else
			{
				cardValue = cardgameManager.GetCurrentCardEvaluator().rankValues[card.Rank];
			}
			return cardValue;
		}

    }
}


public class SuitChecker
{
	/// <summary>
	/// Matches any suit name containing "joker", ignoring case.
	/// </summary>
	public static bool IsJokerSuit(string suitName){
		return suitName.IndexOf("joker",StringComparison.OrdinalIgnoreCase)>=0;
	}
}
