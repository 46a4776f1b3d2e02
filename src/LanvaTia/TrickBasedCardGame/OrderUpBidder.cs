/*
 * Runs order-up bidding: players accept or refuse the suit of the deck's face-up card, then, once
 * everyone has bid, name another suit. The GameTypeEuchre flags decide whether the dealer may pass
 * and whether the dealer's partner may bid without going alone. When bidding ends, the first
 * non-pass bid sets the round's trump suit and the team types of makers and defenders, and a lone
 * bid benches the bidder's partner.
 */
using System.Collections.Generic;
using CardEngine = LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
	public class OrderUpBidder : DefaultBidder
	{
		protected CardEvaluatorConfig m_CardEvaluatorConfig;
		protected CardPlayingConfig m_CardPlayingConfig;
		protected GameTypeEuchre m_GameTypeEuchre;

		public OrderUpBidder(BiddingConfig biddingConfig, CardPlayingConfig cardPlayingConfig, GameTypeEuchre gameTypeEuchre, CardEvaluatorConfig evaluatorConfig) 
			: base(biddingConfig, cardPlayingConfig)
		{
			m_CardPlayingConfig = cardPlayingConfig;
			m_GameTypeEuchre = gameTypeEuchre;
			m_CardEvaluatorConfig = evaluatorConfig;
		}

		public override bool NeedMoreBids(CardGameManager manager)
		{
			// Bidding goes on while no bid exists or every recorded bid is a pass, and ends at the
			// first non-pass bid.
			if (manager.RoundData.playersBids.Count == 0)
				return true;

			int t_PassCount = 0;
			foreach (KeyValuePair<TrickPlayer, Bid> kvp in manager.RoundData.playersBids)
			{
				if (kvp.Value.pass == true)
				{
					t_PassCount++;
					continue;
				}
				return false;
			}

			return true;
		}

		public override List<Bid> GetViableBids(CardGameManager manager, TrickPlayer biddingPlayer)
		{
			List<Bid> t_viableBids = new List<Bid>();

            // if the face up card is a joker, pass is not available
            CardEngine.Card t_FaceUpCard = manager.Table.Deck.GetTopCard();
            // Pass is offered unless the face-up card's suit is named none. With StickDealer set,
            // only the dealer is denied pass and so must name a suit.
            if (t_FaceUpCard != null && t_FaceUpCard.Suit.name.Equals("none"))
            {
                // nothing to do here
            }
            else if ((m_GameTypeEuchre & TrickBasedCardGame.GameTypeEuchre.StickDealer) != TrickBasedCardGame.GameTypeEuchre.StickDealer)
            {
                t_viableBids.Add(Bid.PassBid());
            }
            else if (biddingPlayer.GetIndex() != manager.RoundData.GetDealer().GetIndex())
            {
                t_viableBids.Add(Bid.PassBid());
            }

			CardEngine.Card t_TopCard = manager.Table.Deck.GetTopCard();

			List<CardEngine.Suit> t_suits = manager.GetSuits();

			bool t_mustChoosePassing = false;

			// While fewer bids than players are recorded, only the face-up card's suit may be
			// named. After that, or when the face-up suit is none, any suit but that one may be
			// named. For example, with hearts turned up the first round offers only hearts and
			// hearts alone, and the second round offers every other suit from GetSuits.
			if (manager.RoundData.playersBids.Count >= manager.Players.Count || t_TopCard.Suit.name.Equals("none"))
			{
				t_mustChoosePassing = true;
			}

			bool t_AddNormalBid = AddNormalBidForCanadianLoner(manager, biddingPlayer);

			// add possible suit bids
			for (int i = 0; i < t_suits.Count; i++)
			{
				if (t_mustChoosePassing == false && t_TopCard.Suit != t_suits[i])
				{
					continue;
				}
				else if (t_mustChoosePassing == true && t_TopCard.Suit == t_suits[i])
				{
					continue;
				}

				// Each allowed suit gets a plain bid only when AddNormalBidForCanadianLoner allows
				// it, while the lone bid is always added.
				if (t_AddNormalBid)
				{
					t_viableBids.Add(Bid.SuitBid(t_suits[i]));
				}

				//Adds lone bid
				t_viableBids.Add(Bid.SuitLoneBid(t_suits[i]));
			}

            string t_BidsLog = " -------------------------------";
            t_BidsLog += "Biding Index: " + biddingPlayer.GetIndex();
            foreach (Bid _bid in t_viableBids)
            {
                t_BidsLog += "\n Bid: " + _bid.ToString();
            }
            t_BidsLog += "\n -------------------------------";

			return t_viableBids;
		}

		private bool AddNormalBidForCanadianLoner(CardGameManager manager, TrickPlayer player)
		{
			// the dealer's partner may only go alone in a Canadian loner game
			if (player.GetIndex() != manager.RoundData.GetDealer().GetIndex() && manager.RoundData.GetDealer().Team == player.Team && (m_GameTypeEuchre & TrickBasedCardGame.GameTypeEuchre.CanadianLoner) == TrickBasedCardGame.GameTypeEuchre.CanadianLoner)
				return false;

			return true;
		}

		public override void HandleBiddingComplete(CardGameManager manager)
		{
			int t_NumberOfPassing = 0;

			Bid t_Bid = null;
            TrickPlayer t_TrickPlayer = null;

			// Null entries and passes are skipped, and the loop stops at the first non-pass bid.
			// If every bid is a pass, trump and team types are left as they were.
			foreach (KeyValuePair<TrickPlayer, Bid> kvp in manager.RoundData.playersBids)
			{
				// this is the case for iterations.
				if (kvp.Value == null)
					continue;

				if (kvp.Value.pass == true)
				{
					t_NumberOfPassing++;
					continue;
				}

				t_Bid = kvp.Value;
                t_TrickPlayer = kvp.Key;
                manager.RoundData.TrumpSuit = t_Bid.suit;

                bool t_Alone = false;
                 
                // Going alone sets the partner inactive and marks the team ALONE_MAKER. A plain
                // bid marks it MAKER, and every other team becomes DEFENDER.
                if (t_Bid.alone == true)
                {
					t_Alone = true;

					// set the partner to inactive
					t_TrickPlayer.Team.GetPartnerForPlayer(t_TrickPlayer).Active = false;
                }

                // *** change bid teams & set team types ***
                if (t_Alone == true)
                    t_TrickPlayer.Team.teamType = Team.TeamType.ALONE_MAKER;
                else
                    t_TrickPlayer.Team.teamType = Team.TeamType.MAKER;

                // set defenders
                foreach (Team t_OtherTeam in manager.Teams)
                {
                    if (t_OtherTeam == t_TrickPlayer.Team)
                        continue;
                    t_OtherTeam.teamType = Team.TeamType.DEFENDER;
                }

                break;
			}
		}

		int CountSuitInHand(CardGameManager manager, List<CardEngine.Card> listCard, string suitName)
		{
			CardEngine.Card t_Card = null;
			int t_cardCount = 0;
			for (int i = 0; i < listCard.Count; i++)
			{
				t_Card = listCard[i];

                if (!manager.IsSimulation)
                    UnityEngine.Debug.Log("UniqueID: " + t_Card.UniqueID);

				if (m_CardEvaluatorConfig.trumpBasedValueChanges[suitName].ContainsKey(t_Card.UniqueID))
				{
					t_cardCount++;
				}
			}

			return t_cardCount;
		}
	}
}
