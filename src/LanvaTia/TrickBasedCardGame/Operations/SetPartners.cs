/*
 * Assigns a team to every player, then sets up the round score. Team objects come from a small
 * pool. Each Handle call first returns all teams handed out earlier to the free list, then takes
 * teams off it as needed, growing it four at a time when empty. With fixed-across partnerships
 * each player shares a team with the player half the table away; with free-for-all each player
 * gets a team alone.
 */
using System.Collections.Generic;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class SetPartners : CardGameOperation
    {
        private Team.PartnerShipType m_PartnerShipType;

        //--Optimize GC - Start
        List<Team> _teams = new List<Team>(4);
        /// <summary>
        /// _teams holds free teams and _usingTeams those handed out since the last ReuseTeam;
        /// together they let Handle reuse team objects across calls instead of allocating new ones.
        /// </summary>
        List<Team> _usingTeams = new List<Team>(4);

        public SetPartners(Team.PartnerShipType partnerShipType)
        {
            m_PartnerShipType = partnerShipType;
        }

        public Team GenTeam()
        {
            // An empty pool is refilled before the last entry is taken, so GenTeam never reads
            // from an empty list.
            if (_teams.Count == 0)
                ExtenTeam();
            int lastIdx = _teams.Count - 1;
            Team lastTeam = _teams[lastIdx];
            // Renew is called on each team handed out, so a team reused from an earlier call is
            // renewed before it is given to a player.
            lastTeam.Renew();
            _teams.RemoveAt(lastIdx);

            _usingTeams.Add(lastTeam);

            return lastTeam;
        }

        public void ReuseTeam()
        {
            for (int i = 0; i < _usingTeams.Count; i++)
            {
                Team team = _usingTeams[i];
                _teams.Add(team);
            }
            _usingTeams.Clear();
        }

        public void ExtenTeam()
        {
            int extenTemCount = 4;
            for (int i = 0; i < extenTemCount; i++)
            {
                Team team = new Team();
                team.Renew();
                _teams.Add(team);
            }
        }
        //--Optimize GC - End

        public override void Handle(CardGameManager manager)
        {
            // Runs first so the teams of the previous call go back into the pool; repeated calls
            // then reuse them instead of growing the pool.
            ReuseTeam();
            //Clear Before
            for (int i = 0; i < manager.Players.Count; i++)
            {
                // Clearing every team first lets the loop below treat a null Team as not yet
                // assigned.
                manager.GetPlayerAtIndex(i).Team = null;
            }

            for (int i = 0; i < manager.Players.Count; i++)
            {
                TrickPlayer player = manager.GetPlayerAtIndex(i);
                TrickPlayer partner = GetPartnerForPlayer(manager.GetPlayerAtIndex(i), manager);

                if (partner == null)
                {
                    player.Team = GenTeam();
                }
                else if(partner.Team == null && player.Team==null)
                {
                    // A pair gets one shared team only when neither member has one yet; when the
                    // loop reaches the second member, both are set and it is skipped.
                    player.Team = GenTeam();
                    partner.Team = player.Team;
                }
            }

            manager.SetupRoundScore();
            Complete();
        }

        private TrickPlayer GetPartnerForPlayer(TrickPlayer player, CardGameManager manager)
        {
            int playerIdx = player.GetIndex();
            switch (m_PartnerShipType)
            {
                case Team.PartnerShipType.FIXED_ACROSS:
                    // Example with four players: 0 pairs with 2, and 3 gives 3 + 2 = 5, wrapped to
                    // 1.
                    playerIdx = playerIdx + (manager.Players.Count / 2);

                    if (playerIdx >= manager.Players.Count)
                    {
                        playerIdx = playerIdx - manager.Players.Count;
                    }
                    break;
                case Team.PartnerShipType.FREE_FOR_ALL:
                    return null;
                // Other types fall through with the index unchanged, so the player is their own
                // partner and receives a team of their own in Handle.
                default:
                    break;
            }
            return manager.GetPlayerAtIndex(playerIdx);
        }
    }
}
