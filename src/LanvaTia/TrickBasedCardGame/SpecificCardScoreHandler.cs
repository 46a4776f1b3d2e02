/*
 * Scores a round from the cards each team member has won. Per-card points come from a card table,
 * and configured sets pay a bonus when the player holds every card in the set. A completed set can
 * also give points to every other team, and it can cancel the per-card points when the config says
 * so. Points are added to the team one player at a time.
 */
namespace LanvaTia.TrickBasedCardGame
{
    using System;
    using LanvaTia.CardEngine;
    using System.Collections.Generic;

    [Obsolete]
    public class SpecificCardScoreHandler : ScoreHandler
    {
        ScoringConfig m_Config;
        public SpecificCardScoreHandler(ScoringConfig config)
        {
            m_Config = config;
        }

        public override void CalculateScoreForTrick(Team team, CardGameManager manager)
        {
            // Score added elsewhere
        }

        public override void CalculateScoreForRound(Team team, CardGameManager manager)
        {
            foreach(TrickPlayer player in team.GetPlayers())
            {
                int increaseInRoundScore = 0;
                Pile wonTricksPile = player.GetWonTricksPile();
                List<Card> wonCards = wonTricksPile.GetCards();

                int scoreForCardsPieces = 0;
                int scoreForSetsGoodPieces = 0;
                int scoreForCardsOpponents = 0;

                bool hasScoredSet = false;

                // Each won card is looked up by its UniqueID; a card missing from the table is
                // worth nothing.
                for(int i=0; i< wonCards.Count; i++)
                {
                    if(m_Config.scoreForCardsInWonTricks.ContainsKey(wonCards[i].UniqueID))
                    {
                        scoreForCardsPieces +=  m_Config.scoreForCardsInWonTricks[wonCards[i].UniqueID];
                    }
                }

                for(int i=0; i< m_Config.scoreForSetsOfCardsInWonTricks.Count; i++)
                {
                    // A set counts only if every listed card is among the player's won cards. The
                    // loop stops at the first missing card and scores only on reaching the last
                    // index, so a set with no listed cards never scores.
                    for(int j=0; j< m_Config.scoreForSetsOfCardsInWonTricks[i].cards.Count; j++)
                    {
                        bool foundCard = false;
                        for(int k=0; k< wonCards.Count; k++)
                        {
                            if(wonCards[k].UniqueID == m_Config.scoreForSetsOfCardsInWonTricks[i].cards[j])
                            {
                                foundCard = true;
                                break;
                            }
                        }

                        if(!foundCard)
                        {
                            break;
                        }
                        else
                        {
                            if(j == m_Config.scoreForSetsOfCardsInWonTricks[i].cards.Count -1)
                            {
                                hasScoredSet = true;
                                scoreForSetsGoodPieces += m_Config.scoreForSetsOfCardsInWonTricks[i].scoreForPlayer;
                                scoreForCardsOpponents += m_Config.scoreForSetsOfCardsInWonTricks[i].scoreForOpponents;
                            }
                        }
                    }
                }

                // Example: won cards worth 1, 1 and 2 plus a completed set worth 10 give 14, or
                // only 10 when a scored set excludes standard scoring.
                if(!hasScoredSet || !m_Config.scoringSetExcludesStandardScoring)
                {
                    increaseInRoundScore += scoreForCardsPieces;
                }

                increaseInRoundScore += scoreForSetsGoodPieces;

                // Opponent points from this player's sets go to every team except this one, and
                // they are skipped unless their total is positive.
                if(scoreForCardsOpponents > 0)
                {
                    for(int i=0; i< manager.Teams.Count; i++)
                    {
                        if(manager.Teams[i] == team) continue;

                        manager.Teams[i].AddScore(scoreForCardsOpponents, Team.ScoreType.TRICK_WON);
                    }
                }

                // Each player's points are added to the team score.
                team.AddScore(increaseInRoundScore, Team.ScoreType.TRICK_WON);
            }
        }
    }
}
