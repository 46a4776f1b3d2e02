/*
 * Scores the cards a player has just earned instead of the whole won pile. Per-card points come
 * from the just-earned list. A set is checked only when one of those new cards belongs to it, and
 * it scores when the player's full won pile holds all of its cards. Points from a completed set,
 * for the player and for other teams, are recorded with the SHOOT_THE_MOON score type.
 */
namespace LanvaTia.TrickBasedCardGame
{
    using System;
    using LanvaTia.CardEngine;
    using System.Collections.Generic;

    public class TrickCardScoreHandler : ScoreHandler
    {
        ScoringConfig m_Config;
        public TrickCardScoreHandler(ScoringConfig config)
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
                List<Card> justEarned = player.GetEarnedTrickPile();

                int scoreForCardsPieces = 0;
                int scoreForSetsGoodPieces = 0;
                int scoreForCardsOpponents = 0;

                bool hasScoredSet = false;

                // Per-card points come only from the just-earned list, not from the whole won
                // pile.
                for(int i=0; i< justEarned.Count; i++)
                {
                    if(m_Config.scoreForCardsInWonTricks.ContainsKey(justEarned[i].UniqueID))
                    {
                        scoreForCardsPieces +=  m_Config.scoreForCardsInWonTricks[justEarned[i].UniqueID];
                    }
                }

                if(justEarned.Count > 0)
                {
                    for(int i=0; i< m_Config.scoreForSetsOfCardsInWonTricks.Count; i++)
                    {
                        // A set with more cards than the player has won cannot be complete, so it
                        // is skipped before any search.
                        if(wonCards.Count < m_Config.scoreForSetsOfCardsInWonTricks[i].cards.Count) continue;

                        bool foundCard = false;
                        for(int k=0; k< justEarned.Count; k++)
                        {
                            if(m_Config.scoreForSetsOfCardsInWonTricks[i].cards.Contains(justEarned[k].UniqueID))
                            {
                                foundCard = true;
                                break;
                            }
                        }

                        // Example: in a three-card set, two cards were won earlier and the third
                        // has just been earned. It passes this check, and valueForSet reaches 3,
                        // which completes the set.
                        if(!foundCard) continue;

                        int valueForSet = 0;

                        for(int j=0; j< wonCards.Count; j++)
                        {
                            if(m_Config.scoreForSetsOfCardsInWonTricks[i].cards.Contains(wonCards[j].UniqueID))
                            {
                                valueForSet++;
                            }
                        }

                        if(valueForSet >= m_Config.scoreForSetsOfCardsInWonTricks[i].cards.Count)
                        {
                            hasScoredSet = true;
                            scoreForSetsGoodPieces += m_Config.scoreForSetsOfCardsInWonTricks[i].scoreForPlayer;
                            scoreForCardsOpponents += m_Config.scoreForSetsOfCardsInWonTricks[i].scoreForOpponents;
                        }
                    }
                }

                // When a scored set excludes standard scoring, this call's per-card points are
                // dropped and only the set points remain.
                if(!hasScoredSet || !m_Config.scoringSetExcludesStandardScoring)
                {
                    increaseInRoundScore += scoreForCardsPieces;
                }

                increaseInRoundScore += scoreForSetsGoodPieces;

                if(scoreForCardsOpponents > 0)
                {
                    for(int i=0; i< manager.Teams.Count; i++)
                    {
                        if(manager.Teams[i] == team) continue;

                        manager.Teams[i].AddScore(scoreForCardsOpponents, Team.ScoreType.SHOOT_THE_MOON);
                    }
                }

                // The score type shows whether a set scored. With no set, the player's points,
                // even 0, are still added as TRICK_WON.
                if(hasScoredSet)
                {
                    team.AddScore(increaseInRoundScore, Team.ScoreType.SHOOT_THE_MOON);
                }
                else
                {
                    team.AddScore(increaseInRoundScore, Team.ScoreType.TRICK_WON);
                }
            }
        }
    }
}
