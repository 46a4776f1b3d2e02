/*
 * Scores one team's round in a bid-and-make style, in this order: nil and blind nil bids are
 * settled per player, then overtricks become bags and full blocks of bags become penalties, then
 * the team's combined numeric bid is checked against the tricks it counts as won. Every change
 * goes through Team.AddScore, so the team's score listener fires once for each adjustment. At the
 * end, the round's bag change, penalty total and nil result are stored on the team through
 * UpdatePerRound.
 */
namespace LanvaTia.TrickBasedCardGame
{
    using System.Collections.Generic;
    using Zenject;
    using JetBrains.Annotations;
    using LanvaTia.App.Core.Event;

    public class BiddingBasedScoreHandler : ScoreHandler
    {
        ScoringConfig m_Config;

        BagsConfig m_BagConfig;

        [Inject]
        LanvaTia.App.Core.Event.GameEventManager m_GameEventManager;


        public BiddingBasedScoreHandler(ScoringConfig config, EndOfGameConfig endOfConfig)
        {
            m_Config = config;
            // When the bag config is null, bagsEnabled below is false, so no bags are counted and
            // no penalties are applied.
            m_BagConfig = m_Config.bagsConfig;
        }

        public override void CalculateScoreForTrick(global::LanvaTia.TrickBasedCardGame.Team team,  CardGameManager manager)
        {
        }

        public override void CalculateScoreForRound(global::LanvaTia.TrickBasedCardGame.Team team , CardGameManager manager)
        {
            List<TrickPlayer> playerList = team.GetPlayers();

            // Only players with an entry in the round's bids add their tricks to this team total.
            int numberOfWonTricks = 0;

            foreach(TrickPlayer p in playerList)
            {
                if(manager.RoundData.playersBids.ContainsKey(p))
                {
                    numberOfWonTricks += manager.RoundData.GetNumberOfWonTricks(p);
                }
            }

            int singleNilScore = 0;
            int scorePenalty = 0;
            int bagScoreChange = 0;
            int bonus = 0;
            int teamBid = 0;
            bool hasBidTricks = false;
            int numberOfTricksWonOver = 0;
            bool bagsEnabled = m_BagConfig != null && m_BagConfig.bagsEnabled;

            // Second pass over the players: adds up each numeric bid's bonus and the team bid,
            // counts overtricks as bags, and settles nil bids at once.
            foreach (TrickPlayer p in playerList)
            {
                Bid bid = manager.RoundData.GetBidForPlayer(p);
                if(bid != null)
                {
                    if(bid.tricks)
                    {
                        // The bonus sums the score for each player's own bid, not the score for
                        // the team total: for bids of 3 and 4 it is scoresForBid[3] +
                        // scoresForBid[4], while teamBid is 7.
                        bonus += m_Config.scoresForBid[bid.numberOfTricks];
                        teamBid += bid.numberOfTricks;
                        hasBidTricks = true;
                    }
                    
                    if(bagsEnabled)
                    {
                        int numberOfTricksBid = bid.numberOfTricks;
                        int wonTricks = manager.RoundData.GetNumberOfWonTricks(p);

                        // Only tricks won beyond the player's own bid become bags: bidding 4 and
                        // winning 6 adds 2, and winning 3 adds nothing.
                        if((wonTricks - numberOfTricksBid) > 0)
                        {
                            bagScoreChange += wonTricks - numberOfTricksBid;
                        }
                    }

                    // A nil bid gains or loses the config value under key 0 immediately. A failed
                    // nil's tricks are recorded so they can be removed from the team count below.
                    // singleNilScore keeps the value of the last nil or blind nil settled in the
                    // list.
                    if(bid.nil && m_Config.scoresForBid != null && m_Config.scoresForBid.ContainsKey(0))
                    {
                        if(manager.RoundData.GetNumberOfWonTricks(p) == 0)
                        {
                            team.AddScore(m_Config.scoresForBid[0], Team.ScoreType.TRICK_WON);
                            singleNilScore = m_Config.scoresForBid[0];
                        }
                        else
                        {
                            team.AddScore(-m_Config.scoresForBid[0], Team.ScoreType.TRICK_WON);
                            singleNilScore = -m_Config.scoresForBid[0];
                            numberOfTricksWonOver += manager.RoundData.GetNumberOfWonTricks(p);
                        }
                    }
                    else if(bid.blindNil && m_Config.scoresForBid != null && m_Config.scoresForBid.ContainsKey(-1))
                    {
                        if(manager.RoundData.GetNumberOfWonTricks(p) == 0)
                        {
                            team.AddScore(m_Config.scoresForBid[-1], Team.ScoreType.TRICK_WON);
                            singleNilScore = m_Config.scoresForBid[-1];
                            manager.HasBlindNil = true;
                        }
                        else
                        {
                            team.AddScore(-m_Config.scoresForBid[-1], Team.ScoreType.TRICK_WON);
                            singleNilScore = -m_Config.scoresForBid[-1];
                            numberOfTricksWonOver += manager.RoundData.GetNumberOfWonTricks(p);
                        }
                    }
                }
            }

            int teamBags = team.Bags;
            teamBags += bagScoreChange;

            // The flag is set only outside simulations, but the penalty below is applied in both;
            // neither applies without bags.
            if(!manager.IsSimulation && bagsEnabled && teamBags >= m_BagConfig.bagAmountForPenalty)
            {
                manager.HasBagPenalty = true;
            }

            // Each full block of bags is removed and penalised once. With a block of 10, 8 stored
            // bags and 4 new ones, 12 becomes 2, the penalty is added once, and the 2 carry over
            // on the team.
            while(bagsEnabled && teamBags >= m_BagConfig.bagAmountForPenalty)
            {
                teamBags -= m_BagConfig.bagAmountForPenalty;
                team.AddScore(m_BagConfig.scoreChangeForPenalty, Team.ScoreType.TRICK_WON);
                scorePenalty += m_BagConfig.scoreChangeForPenalty;
            }

            team.Bags = teamBags;

            if(hasBidTricks)
            {
                // Tricks taken by players whose nil or blind nil failed do not count toward the
                // team bid.
                int totalNumberOfTricksWon = numberOfWonTricks - numberOfTricksWonOver;

                bool hasMadeBid = totalNumberOfTricksWon >= teamBid;

                // The bonus or loss is applied only when the config has an entry for the combined
                // bid; without one, making or missing the bid changes nothing.
                if(m_Config.scoresForBid != null && m_Config.scoresForBid.ContainsKey(teamBid))
                {
                    if(hasMadeBid)
                    {
                        team.AddScore(bonus, Team.ScoreType.TRICK_WON);

                        if(totalNumberOfTricksWon > teamBid)
                        {
                            // Each trick beyond the team bid earns scorePerOverbidTrick, so
                            // bidding 7 and winning 9 adds twice that value.
                            int overBidScore = m_Config.scorePerOverbidTrick * (totalNumberOfTricksWon - teamBid);
                            team.AddScore(overBidScore, Team.ScoreType.TRICK_WON);
                        }
                    }
                    else
                    {
                        team.AddScore(-bonus, Team.ScoreType.TRICK_WON);
                    }
                }
            }

            // The nil result is stored as the team's round bonus.
            team.UpdatePerRound(bagScoreChange, scorePenalty, singleNilScore);
        }
    }
}
