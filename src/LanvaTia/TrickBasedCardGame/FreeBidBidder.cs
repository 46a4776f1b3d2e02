/*
 * Offers trick-count bids for a round in which each player bids once. Bidding ends once the number
 * of recorded bids reaches the number of players, and completing it sets every team's type to
 * NONE.
 */
using System.Collections.Generic;
using CardEngine = LanvaTia.CardEngine;
using AI = LanvaTia.TrickBasedCardGame.AI;

namespace LanvaTia.TrickBasedCardGame
{
	public class FreeBidBidder : DefaultBidder
	{
		private string m_gameType = string.Empty;

		public FreeBidBidder(BiddingConfig biddingConfig, CardPlayingConfig cardPlayingConfig, string gametype) 
			: base(biddingConfig, cardPlayingConfig)
		{
			m_gameType = gametype;
		}

		public override bool NeedMoreBids(CardGameManager manager)
		{
			if (manager.RoundData.playersBids.Count >= manager.Players.Count)
				return false;

			return true;
		}


		public override List<Bid> GetViableBids(CardGameManager manager, TrickPlayer biddingPlayer)
		{
			List<Bid> t_viableBids = null;

			// Only the game type string Classic produces bids; any other value returns null rather
			// than an empty list.
			if (m_gameType.Equals("Classic"))
			{
				t_viableBids = GetDefaultBid(manager, biddingPlayer);
			}

			return t_viableBids;
		}

		/// <summary>
		/// Trick bids range from 1 to hand size, capped at 13 minus the partner's bid when the
		/// partner has already bid. For example, a partner bid of 5 with 13-card hands gives bids
		/// of 1 to 8. Blind nil and nil come first when the bidding config allows them.
		/// </summary>
		List<Bid> GetDefaultBid(CardGameManager manager, TrickPlayer biddingPlayer)
		{
			List<Bid> t_viableBids = new List<Bid>();

			TrickPlayer t_Partner = biddingPlayer.Team.GetPartnerForPlayer(biddingPlayer);
			int maxValue = 13;

			if (t_Partner != null)
			{
				// A player without a partner, or whose partner has not bid, keeps the full cap of
				// 13.
				if (manager.RoundData.GetBidForPlayer(t_Partner) != null)
					maxValue -= manager.RoundData.GetBidForPlayer(t_Partner).numberOfTricks;
			}

			// blind / nil bids
			if (m_BiddingConfig.blindNilBidAllowed == true)
				t_viableBids.Add(Bid.BlindNilBid());
			if (m_BiddingConfig.nilBidAllowed == true)
				t_viableBids.Add(Bid.NilBid());

			// Normal bids
			for (int i = 1; i <= manager.GameTypeConfig.cardPlayingConfig.numberOfCardsInHand; i++)
			{
				// If the partner bid 13 the cap is 0, so no trick bid is added and the list holds
				// only whichever nil bids are allowed, possibly none.
				if (i > maxValue)
					continue;

				t_viableBids.Add(Bid.TricksBid(i));
			}

			return t_viableBids;
		}

		List<Bid> GetSuicideBid(CardGameManager manager, TrickPlayer biddingPlayer)
		{
			List<Bid> t_viableBids = new List<Bid>();

			TrickPlayer t_Partner = biddingPlayer.Team.GetPartnerForPlayer(biddingPlayer);
			if (t_Partner == null)
			{
				return GetDefaultBid(manager, biddingPlayer);
			}

			// check partner's bid
			Bid t_PartnerBid = manager.RoundData.GetBidForPlayer(t_Partner);
			if (t_PartnerBid == null)
			{
				int maxValue = 13;

				if (m_BiddingConfig.nilBidAllowed == true)
					t_viableBids.Add(Bid.NilBid());

				// Normal bids
				for (int i = 1; i <= manager.GameTypeConfig.cardPlayingConfig.numberOfCardsInHand; i++)
				{
					if (i > maxValue)
						continue;

					t_viableBids.Add(Bid.TricksBid(i));
				}
			}
			else
			{
				// nil bid
				t_viableBids.Add(Bid.NilBid());
			}

			return t_viableBids;
		}

		List<Bid> GetWhizBid(CardGameManager manager, TrickPlayer biddingPlayer)
		{
			List<Bid> t_viableBids = new List<Bid>();

			int t_SpadeCount = AI.CardSetUtils.NumberOfCardsInSetOfSuit(biddingPlayer.cardPlayer.GetHand().GetCards(), "spades");

			if (m_BiddingConfig.nilBidAllowed == true)
				t_viableBids.Add(Bid.NilBid());

			if (t_SpadeCount != 0)
				t_viableBids.Add(Bid.TricksBid(t_SpadeCount));

			return t_viableBids;
		}

		List<Bid> GetMirrorBid(CardGameManager manager, TrickPlayer biddingPlayer)
		{
			List<Bid> t_viableBids = new List<Bid>();

			int t_SpadeCount = AI.CardSetUtils.NumberOfCardsInSetOfSuit(biddingPlayer.cardPlayer.GetHand().GetCards(),"spades");
			if (t_SpadeCount == 0)
				t_viableBids.Add(Bid.NilBid());
			else
				t_viableBids.Add(Bid.TricksBid(t_SpadeCount));

			return t_viableBids;
		}

		public override void HandleBiddingComplete(CardGameManager manager)
		{
			// All teams end bidding with team type NONE, unlike OrderUpBidder, which marks makers
			// and defenders.
			foreach (Team team in manager.Teams)
			{
                team.teamType = Team.TeamType.NONE;
			}
		}

	}
}
