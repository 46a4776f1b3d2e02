/*
 * Estimates how many tricks a Spades hand should take and chooses the closest offered bid. Each
 * card adds to a score according to its rank, its suit, the honours beside it and how short its
 * suit is. Spade length then adjusts the score. The result becomes a trick target, which is
 * matched against the bids while blind nil is skipped.
 */
using System;
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class SpadesBiddingAI : BaseCardAI
	{
		private TrickPlayer m_Player;
		public SpadesBiddingAI(TrickPlayer player)
		{
			m_Player = player;
		}
		public override Bid DetermineBid(List<Bid> availableBids)
		{
			//From a list of available bids we have to determine our hand strength and basically pick the closes bid to represent our number of tricks.
			List<Card> cards = m_Player.GetHand().GetCards();
			
			float score = 0.0f;
			foreach (var card in cards)
			{
				int numberOfCardsInSameSuit = CardSetUtils.NumberOfCardsInSetOfSuit(cards, card.Suit.name);
				//high cards of a suit considerably more useful if you have just a few cards of that suit.
				float dynamicFactor = 1.0f;
				// The factor shrinks when the suit is short: 3 cards give 1.0, 2 give about 0.83
				// and 1 gives about 0.67. It scales only some honours below.
				if (numberOfCardsInSameSuit <= 3)
				{
					float relativenessFactor = 1.0f - (numberOfCardsInSameSuit/3.0f);
					dynamicFactor = 1.0f - (relativenessFactor * 0.5f);
				}

				// The spade ace always counts as one trick. A king or queen counts one, scaled by
				// the factor. A jack adds a third only when the hand holds at most three spades.
				if (card.Suit.name == "spades")
				{
					if (card.Rank == 1)
					{
						score += 1.0f;
					}
					else if (card.Rank == 13 || card.Rank == 12)
					{
						score += 1.0f * dynamicFactor;
					}
					else if (card.Rank == 11 && CardSetUtils.NumberOfCardsInSetOfSuit(cards, "spades") <= 3)
					{
						score += 0.33f * dynamicFactor;
					}
				}
				else
				{
					//offsuit cards can be useful, but not useful enough as spades. We count the possibility for them to not win.
					if (card.Rank == 1)
					{
						// For an ace with both king and queen, the three cards count 2.5; with the
						// king only they count 2. The king and queen branches below add nothing
						// when the ace is held, so the ace's value covers them.
						if (!CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 13, card.Suit)
						    && !CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 12, card.Suit))
						{
							score += 1.0f;
						}
						else if(CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 13, card.Suit)
						        && CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 12, card.Suit))
						{
							score += 2.5f;
						}
						else if(CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 13, card.Suit))
						{
							score += 2.0f;
						}
						else if(CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 12, card.Suit))
						{
							score += 1.0f + 0.5f * dynamicFactor;
						}
					}
					else if (card.Rank == 13)
					{
						// A king without the ace counts 0.67 alone, or 1.0 scaled by the factor
						// when the queen is held. The queen then adds nothing, since its branch
						// requires no king.
						if (!CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 1, card.Suit)
						    && !CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 12, card.Suit))
						{
							score += 0.67f * dynamicFactor;
						}
						else if(!CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 1, card.Suit)
						        && CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 12, card.Suit))
						{
							score += 1.0f * dynamicFactor;
						}
					}
					else if (card.Rank == 12)
					{
						// A queen with no ace or king adds a third, and only when its suit has
						// five or fewer cards.
						if (!CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 1, card.Suit)
						    && !CardSetUtils.DoesCardSetIncludeRankAndSuit(cards, 13, card.Suit)
						    && CardSetUtils.NumberOfCardsInSetOfSuit(cards, card.Suit.name) <= 5)
						{
							score += 0.33f * dynamicFactor;
						}
					}
				}
			}

			// Each spade beyond three adds one, so five spades add 2, while a hand with no spades
			// loses one. Example: spade ace (1), hearts ace with king (2) and five spades (+2)
			// give 5.
			if (CardSetUtils.NumberOfCardsInSetOfSuit(cards, "spades") == 0)
			{
				score -= 1;
			}
			else if (CardSetUtils.NumberOfCardsInSetOfSuit(cards, "spades") > 3)
			{
				score += CardSetUtils.NumberOfCardsInSetOfSuit(cards, "spades") - 3;
			}

			// Scores below 1 are truncated, so 0.9 becomes 0. From 1 upward, Math.Round rounds
			// halves to even, so 2.5 gives 2 and 3.5 gives 4.
			if (score < 0)
				score = 0;
			int targetNumberOfTricks = 0;
			if (score < 1)
			{
				targetNumberOfTricks = (int) score;
			}
			else
			{
				targetNumberOfTricks = (int) Math.Round(score);
			}
			Bid nearestBid = null;
			// An exact match returns at once. Otherwise the first bid at the smallest distance
			// wins ties, and if there is no bid other than blind nil the result is null.
			foreach (var bid in availableBids)
			{
				if (bid.blindNil)
					continue;
				if (bid.numberOfTricks == targetNumberOfTricks)
				{
					return bid;
				}
				if (nearestBid == null)
				{
					nearestBid = bid;
				}
				else if(Math.Abs(bid.numberOfTricks - targetNumberOfTricks) < Math.Abs(nearestBid.numberOfTricks - targetNumberOfTricks))
				{
					nearestBid = bid;
				}
			}
			return nearestBid;
		}
	}
}
