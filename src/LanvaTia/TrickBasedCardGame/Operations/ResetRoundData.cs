/*
 * Prepares a new round outside simulations. It creates a default bid, archives the old round data,
 * creates fresh round data, a new round log and score setup, picks the dealer, and clears
 * per-player round state before completing. The dealer is chosen at random in round 1. In later
 * rounds it is the seat next to the previous dealer in the direction of play.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class ResetRoundData : CardGameOperation
    {
        private AbstractBidder m_Bidder;
        private GameTypeConfig m_GameTypeConfig;

        public ResetRoundData(AbstractBidder bidder, GameTypeConfig gameType)
        {
            m_Bidder = bidder;
            m_GameTypeConfig = gameType;
        }

        public override void Handle(CardGameManager manager)
        {
            if (manager.IsSimulation)
            {
                Complete();
                return;
            }

            manager.BidManager.CreateDefaultBid();

            // Read before RoundData is replaced below, because the rotation needs the outgoing
            // round's dealer.
            int lastDealerIndex = -1;
            if (manager.RoundData != null && manager.RoundData.GetDealer() != null)
            {
                lastDealerIndex = manager.RoundData.GetDealer().GetIndex();
            }

            if (manager.RoundData != null)
            {
                manager.PreviousRounds.Add(manager.RoundData);
            }

            manager.RoundData = new RoundData();
            manager.GameLog.CreateNewRound();
            manager.RoundScore.SetupRound(manager);

            if (manager.RoundNumber == 1)
            {
                // Round 1 picks the first dealer at random with RNG.Range over 0 and the player
                // count.
                manager.RoundData.SetDealer(manager.GetPlayerAtIndex(LanvaTia.App.Core.RNG.Range(0, manager.Players.Count)));
            }
            else
            {
                // Example with 4 players: clockwise, dealer 3 wraps to 0; counter-clockwise,
                // dealer 0 wraps to 3.
                int nextDealerIndex = lastDealerIndex;
                if (manager.IsDirectionOfPlayClockwise())
                {
                    nextDealerIndex++;
                    if (nextDealerIndex >= manager.Players.Count)
                    {
                        nextDealerIndex = 0;
                    }
                }
                else
                {
                    nextDealerIndex--;
                    if (nextDealerIndex < 0)
                    {
                        nextDealerIndex = manager.Players.Count - 1;
                    }
                }
                manager.RoundData.SetDealer(manager.GetPlayerAtIndex(nextDealerIndex));
            }

            // Logic for this Card Game dictates when the person who bids goes first
            if (m_GameTypeConfig.biddingConfig.biddingEnabled && m_Bidder != null)
            {
                // Placed after SetDealer, so the new dealer is already in RoundData when the
                // bidder picks the starting index.
                manager.activePlayerIndex = m_Bidder.DetermineStartingPlayerForBidding(manager);
            }

            manager.RoundData.TrumpSuit = null;
            manager.RoundData.numberOfTimesAPlayerHasBid = 0;
            manager.RoundData.listWonTricks.Clear();

            TrickPlayer player = null;
            for (int i = 0; i < manager.Players.Count; ++i)
            {
                player = manager.Players[i];
                player.Active = true;
                // Team state is reset once per player, so a team shared by two players is reset
                // twice.
                player.Team.ResetScore();
                player.Team.BonusTrick = 0;
                player.GeTrickHistory().Clear();
                // Existing bid entries are set to null rather than removed, so their keys stay in
                // playersBids.
                if (manager.RoundData.playersBids.ContainsKey(player))
                {
                    manager.RoundData.playersBids[player] = null;
                }
                player.ClearTrick();
                if (!manager.IsSimulation)
                {
                    player.SetBid(null);
                }
            }

            Complete();
        }
    }
}
