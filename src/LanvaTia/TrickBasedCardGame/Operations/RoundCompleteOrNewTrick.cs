/*
 * Chooses the state that follows a finished trick. When the leading player's hand is empty the
 * round ends. Otherwise the trick counter in RoundData is advanced. For the Bid Whist game type
 * the tricks won are then checked: a bid that can no longer be made goes to the lose-fast state,
 * and a bid already made ends the round at once. Any other case saves the game outside simulations
 * and starts a new trick.
 */
using UnityEngine;
using System;
using LanvaTia.TrickBasedCardGame;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class RoundCompleteOrNewTrick : NextState
    {
        private CardGameState m_RoundComplete;
        private CardGameState m_NewTrick;

        private CardGameState m_WhistCheckLoseFast;

        /// <summary>
        /// Tricks in a full round; CheckLoseFast subtracts the bid from this to get how many tricks
        /// the other side may take before the bid is lost.
        /// </summary>
        private const int MAX_TRICK = 13;

        public RoundCompleteOrNewTrick(CardGameState roundComplete, CardGameState newTrick, CardGameState whistCheckLoseFast)
        {
            m_RoundComplete = roundComplete;
            m_NewTrick = newTrick;
            m_WhistCheckLoseFast = whistCheckLoseFast;
        }
        
        public override string ToString()
        {
            return string.Format("[RoundCompleteOrNewTrick]");
        }

        public override CardGameState GetNextState(CardGameManager manager)
        {
            if (manager.GetPlayerAtIndex(manager.leadingPlayerIndex).GetHand().NumberOfCards == 0)
            {
                return m_RoundComplete;
            }

            // Advanced before the Bid Whist checks and the save, but not when the round ends
            // above.
            manager.RoundData.trickNumber += 1;
            
            //  Checking Lose/Win Fast (For Bid Whist)
            if (manager.GameTypeId.Equals("BidWhist"))
            {
                // Lose-fast is tested before win-fast, so if both held, the lose-fast state would
                // be returned.
                if (CheckLoseFast(manager))
                {
                    return m_WhistCheckLoseFast;
                }
                else if (CheckWinFast(manager))
                {
                    return m_RoundComplete;
                }
            }

            if (!manager.IsSimulation)
            {
                manager.Save();
            }

            return m_NewTrick;
        }

        private bool CheckLoseFast(CardGameManager manager)
        {
            Team teamBid = manager.GetPlayerAtIndex(manager.BidManager.playerIndex).Team;
            // Takes the first team whose object is not the bidding team's, so with two teams this
            // is the opponents.
            Team teamOther = manager.Teams.Find(p => !ReferenceEquals(p, teamBid));
            int numberOfTricksBid = manager.BidManager.chosenBid.numberOfTricks;

            // Example: a bid of 7 leaves 13 - 7 = 6 tricks for the other team; once that team
            // holds 7, the bid can no longer be made.
            if(teamOther.TotalNumberWonTrick > MAX_TRICK - numberOfTricksBid)
            {
                return true;
            }

            return false;
        }

        private bool CheckWinFast(CardGameManager manager)
        {
            Team teamBid = manager.GetPlayerAtIndex(manager.BidManager.playerIndex).Team;
            int numberOfTricksBid = manager.BidManager.chosenBid.numberOfTricks;

            // Reaching the bid exactly counts, hence >=: a bid of 7 is made as soon as the bidding
            // team holds 7 tricks.
            if (teamBid.TotalNumberWonTrick >= numberOfTricksBid)
            {
                return true;
            }

            return false;
        }
    }
}
