/*
 * A bid is a set of independent flags plus a trick count, rank, suit and key. Each static factory
 * sets only the fields its kind of bid needs and leaves the rest at their defaults. ToString then
 * joins the parts that are set into one label.
 */
using UnityEngine;
using LanvaTia.CardEngine;
using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame
{
	/// Defines a bid in a Trick based card game.
	public class Bid
	{
		public enum Rank
		{
			/// <summary>
			/// NONE is the rank of every bid not built by WhistBid.
			/// </summary>
			NONE = -1,
			UP_TOWN = 0,
			DOWN_TOWN = 1, 
			NO_TRUMP = 2
		}

		/// <summary>The number of tricks being bid.</summary>
		public int numberOfTricks;
		public bool pass;
		public bool blindNil;
		public bool nil;
		public bool tricks;
		public Suit suit;
		public bool alone;

		public Bid.Rank rankBid = Bid.Rank.NONE;
		/// <summary>
		/// Only WhistBid fills this in, as the count, an underscore and the rank word; for example
		/// 3 and DOWN_TOWN give "3_downtown".
		/// </summary>
		public string key = string.Empty;


		public Bid()
		{
		}


		public override string ToString()
		{
			string name = string.Empty;

			List<string> descriptions = new List<string>();
			if (tricks)
			{
				// WhistBid(UP_TOWN, 4) prints "tricks(4) - UP_TOWN"; the nil, blindNil and alone
				// flags are never printed.
				descriptions.Add("tricks(" + numberOfTricks + ") - " + rankBid);
			}
			if (pass)
			{
				descriptions.Add("pass");
			}
			if (suit != null)
			{
				descriptions.Add(suit.name);
			}

			name += string.Join(" | ", descriptions.ToArray());

			return name;
		}

		public static Bid WhistBid(Bid.Rank typeBid, int numberOfTricks)
		{
			Bid bid = new Bid();
			bid.rankBid = typeBid;
			bid.numberOfTricks = numberOfTricks;

			bid.key = numberOfTricks + "_";

			switch (typeBid)
			{
				case Bid.Rank.DOWN_TOWN:
					bid.key += "downtown";
					break;
				case Bid.Rank.UP_TOWN:
					bid.key += "uptown";
					break;
				case Bid.Rank.NO_TRUMP:
					bid.key += "notrump";
					break;
				// NONE leaves the key as the count and underscore only, for example "2_".
				default:
					break;
			}
			
			bid.pass = false;
			bid.tricks = true;

			return bid;
		}

		public static Bid BlindNilBid()
		{
			Bid bid = new Bid();
			bid.blindNil = true;
			// Tricks stays false here, so ToString returns an empty string for nil bids.
			bid.numberOfTricks = 0;

			return bid;
		}

		public static Bid NilBid()
		{
			Bid bid = new Bid();
			bid.nil = true;
			bid.numberOfTricks = 0;

			return bid;
		}


		public static Bid TricksBid(int numberOfTricks)
		{
			Bid bid = new Bid();
			bid.tricks = true;
			bid.numberOfTricks = numberOfTricks;
			return bid;
		}


		public static Bid PassBid()
		{
			Bid bid = new Bid();
			bid.pass = true;
			return bid;
		}


		public static Bid SuitBid(Suit suit)
		{
			Bid bid = new Bid();
			bid.suit = suit;
			return bid;
		}

		public static Bid SuitLoneBid(Suit suit)
		{
			Bid bid = new Bid();
			bid.suit = suit;
			bid.alone = true;
			return bid;
		}
	}
}
