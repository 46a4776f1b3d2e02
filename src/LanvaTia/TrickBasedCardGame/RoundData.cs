/*
 * Holds the state of one round: bids, tricks won, trick history, trump, dealer and progress
 * counters, with players as keys. PrepareToSave turns player keys into table indices for a
 * RoundSaveData, and Loaded does the reverse through the manager. CopyRoundData rebuilds the same
 * data for another manager by matching players on index, so all three rely on both sides seating
 * players at the same indices. The trick history is indexed by trickNumber - 1, and trickNumber
 * starts at 1.
 */
using LanvaTia.CardEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace LanvaTia.TrickBasedCardGame
{
    public class RoundData
    {
	    /// <summary>
	    /// An empty or null value means no suit has been broken yet; HasSuitBeenBroken tests
	    /// exactly that.
	    /// </summary>
	    public string cardBeenBroken = string.Empty;

        /// <summary>
        /// TopCardSwap compares this count with the number of players to decide whether the dealer
        /// swaps a card.
        /// </summary>
        public int numberOfTimesAPlayerHasBid = 0;
        
        public Dictionary<TrickPlayer, Bid> playersBids = new Dictionary<TrickPlayer, Bid>(4);

        /// <summary>
        /// Counts from 1. AddToTrickHistory files cards at index trickNumber - 1, and
        /// RoundCompleteOrNewTrick advances the counter after each trick that does not end the
        /// round.
        /// </summary>
        public int trickNumber = 1;

	    /// <summary>
	    /// A player gets an entry only on their first trick won; GetNumberOfWonTricks returns 0 for
	    /// players without one.
	    /// </summary>
	    public Dictionary<TrickPlayer, int> numberOfWonTricks = new Dictionary<TrickPlayer, int>(4);
	    /// <summary>
	    /// One entry per trick won, in the order the tricks were taken, so a player appears once
	    /// for each trick they won.
	    /// </summary>
	    public List<TrickPlayer> listWonTricks = new List<TrickPlayer>();


        private Suit m_TrumpSuit;

        /// <summary>
        /// Entry i holds the cards of trick i + 1, keyed by the player who played each card.
        /// </summary>
        private List<Dictionary<TrickPlayer, Card>> m_TrickHistory =
            new List<Dictionary<TrickPlayer, Card>>(13);

        private TrickPlayer m_Dealer;

        public bool HasSuitBeenBroken
        {
            get { return !string.IsNullOrEmpty(cardBeenBroken); }
        }

        /// <summary>
        /// Every save collection is cleared before it is refilled, so the same RoundSaveData can be
        /// reused. The dealer must be set, as its index is read at the end.
        /// </summary>
        public void PrepareToSave(RoundSaveData roundSaveData)
        {
            roundSaveData.numberOfWonTricksSaveData.Clear();
	        foreach (KeyValuePair<TrickPlayer, int> wonTricks in numberOfWonTricks)
	        {
	            roundSaveData.numberOfWonTricksSaveData.Add(wonTricks.Key.GetIndex(), wonTricks.Value);
	        }
	        
	        roundSaveData.playersBidsSaveData.Clear();
	        foreach (KeyValuePair<TrickPlayer, Bid> playerBid in playersBids)
	        {
	            roundSaveData.playersBidsSaveData.Add(playerBid.Key.GetIndex(), playerBid.Value);
	        }
	        
	        roundSaveData.listWonTrick.Clear();

	        foreach (TrickPlayer player in listWonTricks)
	        {
	            roundSaveData.listWonTrick.Add(player.GetIndex());
	        }

	        roundSaveData.trickHistorySaveData.Clear();
	        // Flattens the history into one entry per card. Example: two tricks of four cards give
	        // eight entries with trickIndex 0,0,0,0,1,1,1,1; the entries of one trick stay next to
	        // each other, which Loaded relies on.
	        for (int i = 0; i < TrickHistory.Count; i++)
	        {
	            var trick = TrickHistory[i];
		        foreach(KeyValuePair<TrickPlayer,Card> trickCard in trick)
		        {
			        TrickSaveData trickSaveData = new TrickSaveData();
			        trickSaveData.trickIndex = i;
			        trickSaveData.playerIndex = trickCard.Key.GetIndex();
			        trickSaveData.card = trickCard.Value;
			        
			        roundSaveData.trickHistorySaveData.Add(trickSaveData);
		        }
	        }
	        
	        roundSaveData.cardBeenBroken = cardBeenBroken;
	        roundSaveData.trickNumber = trickNumber;
	        roundSaveData.dealerID = m_Dealer.GetIndex();
        }

	    /// <summary>
	    /// Fills this object from saved data by looking players up by index. Bids, won-trick counts
	    /// and the win list are added to rather than cleared, so they should start empty;
	    /// Dictionary.Add throws on a repeated player. Only the trick history is cleared first.
	    /// </summary>
	    public void Loaded(CardGameManager manager, RoundSaveData roundSaveData)
        {
		    foreach (KeyValuePair<int, int> wonTricks in roundSaveData.numberOfWonTricksSaveData)
		    {
			    numberOfWonTricks.Add(manager.GetPlayerAtIndex(wonTricks.Key), wonTricks.Value);
		    }
		    
            foreach(KeyValuePair<int,Bid> playerBid in roundSaveData.playersBidsSaveData)
            {
			    
                playersBids.Add(manager.GetPlayerAtIndex(playerBid.Key),playerBid.Value);
                
            }
            
            var trickHistorySaveData = roundSaveData.trickHistorySaveData;
		    
            TrickHistory.Clear();
            // The step expression i--, i++ leaves i unchanged; only the inner loop moves i, up to
            // the first entry of the next trick. Example with trickIndex 0,0,1: the first pass
            // reads entries 0 and 1 and stops at 2, and the second reads entry 2, reaches 3 and
            // ends both loops.
            for (int i = 0; i < trickHistorySaveData.Count; i--, i++)
            {
                var trickIndex = trickHistorySaveData[i].trickIndex;
                
	            var trick = new Dictionary<TrickPlayer,Card>();
	            
                while (trickHistorySaveData[i].trickIndex == trickIndex)
                {
                    trick.Add(manager.GetPlayerAtIndex(trickHistorySaveData[i].playerIndex),
                        trickHistorySaveData[i].card);
                    i++;
                    
                    // Without this check the while condition would read past the last entry.
                    if (i >= trickHistorySaveData.Count)
                    {
                        break;
                    }
                }
                
                TrickHistory.Add(trick);
            }

            foreach (int playerIndex in roundSaveData.listWonTrick)
            {
                listWonTricks.Add(manager.GetPlayerAtIndex(playerIndex));
            }

            cardBeenBroken = roundSaveData.cardBeenBroken;
            trickNumber = roundSaveData.trickNumber;

            m_Dealer = manager.GetPlayerAtIndex(roundSaveData.dealerID);
        }

	    public int GetNumberOfWonTricks(TrickPlayer player)
	    {
		    if (numberOfWonTricks.ContainsKey(player))
		    {
			    return numberOfWonTricks[player];
		    }
		    
		    return 0;
	    }

	    public void SetDealer(TrickPlayer player)
	    {
		    m_Dealer = player;
	    }

	    public TrickPlayer GetDealer()
	    {
			return m_Dealer;
	    }

	    /// <summary>
	    /// Returns null for a player who has not bid.
	    /// </summary>
	    public Bid GetBidForPlayer(TrickPlayer player)
	    {
		    if (playersBids.ContainsKey(player))
		    {
			    return playersBids[player];
		    }
		    
		    return null;
	    }

        public Suit TrumpSuit
        {
            get { return m_TrumpSuit; }
            set { m_TrumpSuit = value; }
        }

        public List<Dictionary<TrickPlayer, Card>> TrickHistory
        {
            get { return m_TrickHistory; }
            set { m_TrickHistory = value; }
        }

        /// <summary>
        /// Missing tricks up to trickNumber are padded with empty entries first. Example: with
        /// trickNumber 3 and one trick stored, two entries are added and the card goes to index 2.
        /// A second card from the same player in the same trick is ignored, keeping the first.
        /// </summary>
        public void AddToTrickHistory(TrickPlayer player, Card cardPlayed)
        {
            while (m_TrickHistory.Count < trickNumber)
            {
                m_TrickHistory.Add(new Dictionary<TrickPlayer, Card>(4));
            }

            if(!m_TrickHistory[trickNumber-1].ContainsKey(player))
            m_TrickHistory[trickNumber - 1].Add(player, cardPlayed);
        }

        /// <summary>
        /// Copies source into destination, clearing the destination's collections first. Player
        /// keys are swapped for the destination manager's players at the same index, so both
        /// managers need matching seating. Bid and Card values and the trump suit are passed over
        /// as they are.
        /// </summary>
        public static void CopyRoundData(RoundData sourceRoundData, RoundData destinationRoundData,
            CardGameManager sourceCardGame, CardGameManager destinationCardGame)
        {
	        destinationRoundData.cardBeenBroken = sourceRoundData.cardBeenBroken;
	        destinationRoundData.trickNumber = sourceRoundData.trickNumber;
	        
            destinationRoundData.numberOfWonTricks.Clear();
            destinationRoundData.playersBids.Clear();
            destinationRoundData.TrickHistory.Clear();
            destinationRoundData.listWonTricks.Clear();

	        destinationRoundData.SetDealer(sourceRoundData.GetDealer());
	        
            destinationRoundData.TrumpSuit = sourceRoundData.TrumpSuit;
            
            foreach (KeyValuePair<TrickPlayer, Bid> playerBids in sourceRoundData.playersBids)
            {
                destinationRoundData.playersBids.Add(destinationCardGame.GetPlayerAtIndex(playerBids.Key.GetIndex()),
                    playerBids.Value);
            }
            foreach (KeyValuePair<TrickPlayer, int> wonTricks in sourceRoundData.numberOfWonTricks)
            {
                destinationRoundData.numberOfWonTricks.Add(destinationCardGame.GetPlayerAtIndex(wonTricks.Key.GetIndex()),
                    wonTricks.Value);
            }
            foreach (TrickPlayer winner in sourceRoundData.listWonTricks)
            {
                destinationRoundData.listWonTricks.Add(destinationCardGame.GetPlayerAtIndex(winner.GetIndex()));
            }
            for (int i = 0; i < sourceRoundData.TrickHistory.Count; i++)
            {
                destinationRoundData.TrickHistory.Add(new Dictionary<TrickPlayer, Card>(4));
                foreach (KeyValuePair<TrickPlayer, Card> trickCard in sourceRoundData.TrickHistory[i])
                {
                    destinationRoundData.TrickHistory[i]
                        .Add(destinationCardGame.GetPlayerAtIndex(trickCard.Key.GetIndex()), trickCard.Value);
                }
            }
        }
    }
}
