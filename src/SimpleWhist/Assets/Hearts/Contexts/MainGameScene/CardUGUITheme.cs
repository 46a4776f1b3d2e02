/*
 * Card theme lookup that turns inspector-set lists of rank renders, suit images and suit colors
 * into dictionaries during Awake, keyed by rank number and by suit name. The Get methods then
 * return the entry for a card or a key, so lookups only work after Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using LanvaTia.CardEngine;

namespace SimpleWhist.Assets.Hearts.Contexts.MainGameScene
{
	public class CardUGUITheme : MonoBehaviour 
	{
		[Header("Setting Card Theme")]
		public List<CardView.RankRender> rankRenders;
		public List<CardView.SuitRender> suitRenders;
		public List<CardView.SuitColor> suitColors;

		Dictionary<int, CardView.RankRender> dicRanks;
		Dictionary<string, CardView.SuitRender> dicSuitImages;
		Dictionary<string, CardView.SuitColor> dicSuitColors;

		void Awake()
		{
			PrepareDictionary();
		}

		void PrepareDictionary()
		{
			// These capacities are only initial sizes, so more entries than that still fit.
			dicRanks = new Dictionary<int, CardView.RankRender>(15);
			dicSuitImages = new Dictionary<string, CardView.SuitRender>(5);
			dicSuitColors = new Dictionary<string, CardView.SuitColor>(5);

			if(rankRenders != null && rankRenders.Count > 0)
			{
				for (int i=0; i<rankRenders.Count; i++) 
				{
					// Dictionary.Add throws on a duplicate key, so two entries with the same rank,
					// or the same suit name below, stop Awake partway through.
					dicRanks.Add(rankRenders[i].rank, rankRenders[i]);
				}
			}

			if(suitRenders !=null && suitRenders.Count > 0)
			{
				for (int i=0; i<suitRenders.Count; i++) 
				{
					dicSuitImages.Add(suitRenders[i].suit.name, suitRenders[i]);
				}
			}

			if(suitColors != null && suitColors.Count > 0)
			{
				for (int i=0; i<suitColors.Count; i++) 
				{
					dicSuitColors.Add(suitColors[i].suit.name, suitColors[i]);
				}
			}
		}

		#region Get Images
		public CardView.RankRender GetRankRender(Card card)
		{
			return GetRankRender (card.Rank);
		}

		public CardView.RankRender GetRankRender(int rank)
		{
			// An unknown rank throws KeyNotFoundException rather than returning null; the suit
			// lookups below behave the same way.
			return dicRanks [rank];
		}

		public CardView.SuitRender GetSuitRender(Card card)
		{
			return GetSuitRender (card.Suit.name);
		}

		public CardView.SuitRender GetSuitRender(string suitName)
		{
			return dicSuitImages [suitName];
		}

		public CardView.SuitColor GetSuitColor(Card card)
		{
			return GetSuitColor (card.Suit.name);
		}

		public CardView.SuitColor GetSuitColor(string suitName)
		{
			return dicSuitColors [suitName];
		} 
		#endregion
	}
}
