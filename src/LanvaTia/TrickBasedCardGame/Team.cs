/*
 * Holds a team's members, running score, bag count and per-round figures. AddScore, SetScore and
 * ResetScore each report the new total and a score type through OnScorechanged. PrepareToSave
 * writes the members as player indices, along with the totals, into save data. Loaded rebuilds
 * membership from those indices and restores the totals.
 */
namespace LanvaTia.TrickBasedCardGame
{
    using System.Collections.Generic;

    public class Team
    {
        public enum PartnerShipType
        {
            FREE_FOR_ALL,
            FREE_FOR_ALL_WITH_SECRET_PARTNERS,
            FIXED_ACROSS,
            HOLDING_SPECIFIC_CARDS,
            WINNING_BID_VERSUS_ALL,
            WINNING_BID_PICKS_PARTNER
        }

        public enum TeamType
        {
            NONE,
            MAKER,
            DEFENDER,
            ALONE_MAKER,
        }

        public TeamType teamType;

        public delegate void ScoreChangedDelegate(int score, ScoreType type);
        public ScoreChangedDelegate OnScorechanged;

        List<TrickPlayer> m_Players = new List<TrickPlayer>(4);
        public enum ScoreType
        {
            TRICK_WON, 
            SHOOT_THE_MOON,
            RESET,
        }

        int m_Score;
        int m_Bags;
        public int BonusTrick;
        public int TotalNumberWonTrick;

        int m_RoundBags;
        int m_RoundScorePenalty;
        int m_RoundBonus;
     
        public Team()
        {
        }

        /// <summary>
        /// Clears members, totals and the score listener so the team can be reused, but leaves the
        /// per-round figures, which ResetDataPerRound clears; no notification is sent.
        /// </summary>
        public void Renew()
        {
            teamType = TeamType.NONE;
            m_Players.Clear();
            m_Score = 0;
            m_Bags = 0;
            BonusTrick = 0;
            TotalNumberWonTrick = 0;
            OnScorechanged = null;
        }

        public void PrepareToSave(TeamSaveData teamSaveData)
        {
            // Clearing first stops repeated saves from piling up indices.
            teamSaveData.playerIndicesSaveData.Clear();

            for(int i=0; i< m_Players.Count; i++)
            {
                teamSaveData.playerIndicesSaveData.Add(m_Players[i].GetIndex());
            }

            teamSaveData.teamType = teamType;
            teamSaveData.score = m_Score;
            teamSaveData.bags = m_Bags;
            teamSaveData.bonusTrick = BonusTrick;
            teamSaveData.totalNumberWonTrick = TotalNumberWonTrick;
        }

        public void Loaded(CardGameManager manager, TeamSaveData teamSaveData)
        {
            for(int i=0; i< teamSaveData.playerIndicesSaveData.Count; i++)
            {
                // Setting a player's Team adds the player to this list only if it is not already
                // there, so loading onto a team that already has these members adds no duplicates.
                manager.GetPlayerAtIndex(teamSaveData.playerIndicesSaveData[i]).Team = this;
            }

            teamType = teamSaveData.teamType;
            m_Bags = teamSaveData.bags;
            // SetScore with RESET notifies listeners of the restored total, while the bag count is
            // set directly and sends nothing.
            SetScore(teamSaveData.score, ScoreType.RESET);
            BonusTrick = teamSaveData.bonusTrick;
            TotalNumberWonTrick = teamSaveData.totalNumberWonTrick;
        }

        public void AddMember(TrickPlayer player)
        {
            m_Players.Add(player);
        }

        /// <summary>
        /// Returns the first member that is not the given player. That is the only partner in a
        /// two-player team, null when there is no other member, and the first member if the player
        /// is not on the team.
        /// </summary>
        public TrickPlayer GetPartnerForPlayer(TrickPlayer player)
        {
            for(int j=0; j< m_Players.Count; j++)
            {
                if(m_Players[j] == player) continue;

                return m_Players[j];
            }

            return null;
        }

        /// <summary>
        /// Returns the live list, so any change a caller makes to it changes the team.
        /// </summary>
        public List<TrickPlayer> GetPlayers()
        {
            return m_Players;
        }

        public void AddScore(int score, ScoreType type = ScoreType.TRICK_WON)
        {
            m_Score += score;

            if(OnScorechanged != null)
            {
                OnScorechanged(m_Score, type);
            }
        }

        public void SetScore(int score, ScoreType type = ScoreType.TRICK_WON)
        {
            m_Score = score;

            if(OnScorechanged != null)
            {
                OnScorechanged(m_Score, type);
            }
        }

        public void ResetScore()
        {
            m_Score = 0;
           
            if(OnScorechanged != null)
            {
                OnScorechanged(m_Score, ScoreType.RESET);
            }
        }

        public int GetScore()
        {
            return m_Score;
        }

        public int Bags
        {
            get { return m_Bags; }
            set { m_Bags = value; }
        }

        public int RoundBags
        {
            get { return m_RoundBags; }
            set { m_RoundBags = value; }
        }
        public int RoundScorePenalty
        {
            get { return m_RoundScorePenalty; }
            set { m_RoundScorePenalty = value; }
        }
        public int RoundBonus
        {
            get { return m_RoundBonus; }
        }

        public void ResetDataPerRound()
        {
            m_RoundBags = 0;
            m_RoundScorePenalty = 0;
            m_RoundBonus = 0;
        }

        /// <summary>
        /// The three values replace the round figures rather than add to them.
        /// </summary>
        public void UpdatePerRound(int roundBags, int roundScorePenalty, int roundBonus)
        {
            m_RoundBags = roundBags;
            m_RoundScorePenalty = roundScorePenalty;
            m_RoundBonus = roundBonus;
        }
    }
}
