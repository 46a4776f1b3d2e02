/*
 * Plain data classes that hold a saved trick-based game: the game-level fields, the current and
 * earlier rounds, per-player cards as strings, and team data. Players are stored by table index
 * instead of by reference; RoundData.PrepareToSave and Loaded write and read RoundSaveData in that
 * form.
 */
using System.Collections.Generic;
using LanvaTia.App.Core.Data;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    public class TrickBasedCardGameSaveData : IProfileData
    {
	    public List<TeamSaveData> teams = new List<TeamSaveData>();
        
        public RoundSaveData roundData = new RoundSaveData();

        public List<RoundSaveData> previousRounds = new List<RoundSaveData>();
        
        public Dictionary<int, PlayerSaveData> playerSaveData = new Dictionary<int, PlayerSaveData>();

        public WhistBidManager bidManager = new WhistBidManager();

        public bool activeGame;
        
        public int roundNumber;

        public int leadingPlayerIndex;
        
        public int activePlayerIndex;

        public string currentTrump;
        
        public string gameType;

        public int endOfGame;

        public int difficult;

        public GameTypeEuchre gameTypeEuchre;

        public float timePlayed;

        public float timePlayedInRound;

        
        //--List RoundScore.Used for achievemnet
        public List<TeamScore> roundScore = new List<TeamScore>();
    }

    public class PlayerSaveData
    {
        public string id = string.Empty;
        
        public bool active = true;
        
        public List<string> wonTricksPile = new List<string>();
        
        public List<string> hand = new List<string>();
    }

    /// <summary>
    /// One card of one trick. trickIndex is the trick's position in RoundData.TrickHistory, counted
    /// from 0, and the entries of one trick are kept together in the list.
    /// </summary>
    public class TrickSaveData
    {
        public int trickIndex;
        
        public int playerIndex;
        
        public Card card;
    }
    
    public class RoundSaveData
    {
        public string cardBeenBroken;

        /// <summary>
        /// Player indices mapped to their bids, as written by RoundData.PrepareToSave.
        /// </summary>
        public Dictionary<int,Bid> playersBidsSaveData = new Dictionary<int,Bid>();
        
        public Dictionary<int, int> numberOfWonTricksSaveData = new Dictionary<int, int>();

        public List<TrickSaveData> trickHistorySaveData = new List<TrickSaveData>();

        /// <summary>
        /// Index of each trick's winner, in the order the tricks were won.
        /// </summary>
        public List<int> listWonTrick = new List<int>();
        
        /// <summary>
        /// Starts at 1, like RoundData.trickNumber.
        /// </summary>
        public int trickNumber = 1;


        /// <summary>
        /// Stays -1 until PrepareToSave writes the dealer's index.
        /// </summary>
        public int dealerID = -1;
    }

    public class TeamSaveData
    {
        public Team.TeamType teamType;
        
        public List<int> playerIndicesSaveData=new List<int>();
        
        public int score;
        
        public int bags;
        
        public int bonusTrick;
        
        public int totalNumberWonTrick = -1;
    }

    /// <summary>
    /// save score teams .It will be use in achivements
    /// </summary>
    public class TeamScore
    {
       public List<int> playerIdxs = new List<int>();
       public List<int> scores = new List<int>();
    }
}
