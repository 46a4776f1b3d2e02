/*
 * Forces a single scripted bid for one player in order-up bidding. The bid is read from a
 * PlayerPrefs string of the form type_index, such as orderup_2. When the key is absent or empty,
 * the game is a simulation, the string does not split into two parts, or another player is
 * bidding, the inherited OrderUpBidder list is returned unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using CardEngine = LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
	public class CheatOrderUpBidder : OrderUpBidder
	{
        public const string CHEAT_BID = "CHEAT_BID";

        public CheatOrderUpBidder(BiddingConfig biddingConfig, CardPlayingConfig cardPlayingConfig, GameTypeEuchre gameTypeEuchre, CardEvaluatorConfig evaluatorConfig) 
			: base(biddingConfig, cardPlayingConfig, gameTypeEuchre, evaluatorConfig)
		{
			m_CardPlayingConfig = cardPlayingConfig;
			m_GameTypeEuchre = gameTypeEuchre;
			m_CardEvaluatorConfig = evaluatorConfig;
		}

        public override List<Bid> GetViableBids(CardGameManager manager, TrickPlayer biddingPlayer)
		{
            if (!PlayerPrefs.HasKey(CHEAT_BID) || string.IsNullOrEmpty(PlayerPrefs.GetString(CHEAT_BID)) || manager.IsSimulation)
            {
                return base.GetViableBids(manager, biddingPlayer);
            }
            else
            {
                string t_BidStr = PlayerPrefs.GetString(CHEAT_BID);
                string[] t_Bids = t_BidStr.Split('_');
                if (t_Bids.Length != 2)
				{
					return base.GetViableBids(manager, biddingPlayer);
				}

                string t_BidType = t_Bids[0];
                // int.Parse throws a FormatException when the part after the underscore is not a
                // number, so a value like pass_x does not fall back to the base list.
                int t_CheatIndex = int.Parse(t_Bids[1]);

                if (biddingPlayer.GetIndex() != t_CheatIndex)
                {
                    return base.GetViableBids(manager, biddingPlayer);
                }

                // The setting is cleared before the bid type is checked, so it applies to one bid
                // only. An unrecognised type such as fold_2 still uses it up and then falls back
                // to the base list.
                PlayerPrefs.SetString(CHEAT_BID, string.Empty);
                CardEngine.Card t_TopCard = manager.Table.Deck.GetTopCard();
                List<Bid> t_ViableBids = new List<Bid>();
                if (t_BidType.Equals("pass"))
                {
                    t_ViableBids.Add(Bid.PassBid());
                }
                else if (t_BidType.Equals("orderup"))
                {
                    t_ViableBids.Add(Bid.SuitBid(t_TopCard.Suit));
                }
                else if (t_BidType.Equals("alone"))
                {
                    t_ViableBids.Add(Bid.SuitLoneBid(t_TopCard.Suit));
                }

                if (t_ViableBids.Count == 1)
                {
                    return t_ViableBids;
                }
                else
                {
                    return base.GetViableBids(manager, biddingPlayer);
                }
            }
		}
    }
}
