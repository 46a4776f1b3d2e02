/*
 * Runs one game of a four-player trick-taking card game as a chain of CardGameState objects, and
 * saves and restores that game. SetupConfig or SetupSimulationConfig stores the configuration and
 * calls Initialize, which builds the table and deck, picks the dealer, evaluator, play logic and
 * bidder for bidding or classic play, and wires the states into a graph. StartGame, ForcePlaying
 * or LoadFromSaveData first makes a start or resume state current through Request, and only then
 * calls ChangeState, because ChangeState reads the current state. Pause holds back a pending
 * transition until Unpause. Play time is kept as stored totals plus the time elapsed since the
 * m_TimeTracked anchor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LanvaTia.App.Core;
using LanvaTia.App.Core.Data;
using LanvaTia.CardEngine;
using LanvaTia.App.Core.Data.V1;
using LanvaTia.App;
using LanvaTia.GameLog;
using LanvaTia.TrickBasedCardGame.Operations;

namespace LanvaTia.TrickBasedCardGame
{
    /// <summary>
    /// Drives the card-game states, serves as their ICardGameStateDelegate, and holds the table,
    /// players, round data and scores they share.
    /// </summary>
    public class CardGameManager : UnityEngine.Object, ICardGameStateDelegate
    {

        /// <summary>
        /// Signature of onGameStateChanged, which gets each state as it becomes current.
        /// </summary>
        public delegate void GameStateDelegate(CardGameState state);
        public delegate void NotifyBagPenaltyDelegate(CardGameManager gameManager);
        public delegate void NotifyBlindNilDelegate(CardGameManager gameManager);
        //=======================fields==================================
        private GameData m_GameData;
        /// <summary>
        /// Read from GameData in SetupConfig; stays unset in simulations.
        /// </summary>
        private GameSettingData m_GameSetting;

        private CardTable m_Table;
        private CardEngineConfig m_CardEngineConfig;
        private GameTypeConfig m_GameTypeConfig;
        /// <summary>
        /// Kept only through GetCardDealerTemlates and SetCardDealerTemlates; no other code in this
        /// class reads it.
        /// </summary>
        private Dictionary<string, List<CardDealerTemplate>> m_CardDealerTemplates;
        /// <summary>
        /// Invoked by the private State setter each time Request makes a state current.
        /// </summary>
        public GameStateDelegate onGameStateChanged;

        private CardGameState m_State;
        /// <summary>
        /// Target of the pending transition. Request promotes it to m_State, and while paused only
        /// the most recently requested target is kept.
        /// </summary>
        private CardGameState m_NextState;
        /// <summary>
        /// Restored from and written to the save data along with activePlayerIndex; this class does
        /// not otherwise change either index.
        /// </summary>
        public int leadingPlayerIndex;
        public int activePlayerIndex;
        private AbstractCardEvaluator m_CardEvaluator;
        private AbstractScoreManager m_ScoreManager;
        private AbstractDealer m_Dealer;
        private AbstractPlayLogic m_PlayLogic;
        private AbstractCardPasser m_CardPasser;
        private AbstractBidder m_Bidder;

        private List<TrickPlayer> m_Players = new List<TrickPlayer>();
        private RoundData m_RoundData;
        /// <summary>
        /// Finished rounds in play order. The current round lives in m_RoundData, and GetAllRounds
        /// puts it after these.
        /// </summary>
        private List<RoundData> m_PreviousRounds = new List<RoundData>();

        private WhistBidManager m_WhistBidManager;
        private GameLogManager m_GameLogManager = new GameLogManager();

        /// <summary>
        /// Per-team, per-round scores, filled by the handlers that SetupRoundScore attaches.
        /// </summary>
        private RoundScore m_RoundScore = new RoundScore();
        private List<string> m_OpponentIds = new List<string>();

        private AILogManager m_AILogManager;
        // pausing
        private bool m_Paused;
        /// <summary>
        /// Set when ChangeState runs while paused, so that Unpause issues the held-back Request
        /// exactly once.
        /// </summary>
        private bool m_RequestWhenUnpaused;

        // stats
        private float m_TimePlayed;
        /// <summary>
        /// Like m_TimePlayed, a stored total that excludes the time since m_TimeTracked;
        /// ResetTimeRound zeroes only this one.
        /// </summary>
        private float m_TimePlayedInRound;
        /// <summary>
        /// The Time.time at which the stored totals were last brought up to date; elapsed time is
        /// measured from here.
        /// </summary>
        private float m_TimeTracked;

        private string m_GameType;
        /// <summary>
        /// Index into m_EndOfGameConfigs; simulations use 0 with a one-item list.
        /// </summary>
        private int m_EndOfGame;
        private int m_Difficult;
        private GameTypeEuchre m_GameTypeEuchre;
        private bool m_IsSimulation;
        private bool m_HasBagPenalty;
        private bool m_HasBlindNil;

        private List<EndOfGameConfig> m_EndOfGameConfigs;
        //states
        private CardGameState m_SetupState;
        private CardGameState m_ResumeState;
        private CardGameState m_StartState;
        private CardGameState m_RoundStartState;
        private CardGameState m_RoundCompleteState;
        private CardGameState m_EndGameState;
        private CardGameState m_BiddingState;
        private CardGameState m_PostBiddingState;
        private CardGameState m_PlayingState;
        private CardGameState m_TrickCompleteState;


        /// <summary>
        /// Built only when bidding is enabled and stays null otherwise, as does m_WhistSelectRank.
        /// </summary>
        private CardGameState m_WhistSelectTrump;
        private CardGameState m_WhistSelectRank;
        /// <summary>
        /// Has no operations and only leads on to m_RoundCompleteState; it is reached through
        /// RoundCompleteOrNewTrick.
        /// </summary>
        private CardGameState m_WhistCheckLoseFast;

        public WhistBidManager BidManager
        {
            get
            {
                return m_WhistBidManager;
            }
            set
            {
                m_WhistBidManager = value;
            }
        }

        public GameLogManager GameLog
        {
            get
            {
                return m_GameLogManager;
            }
        }

        public AILogManager AILogManager
        {
            get
            {
                return m_AILogManager;
            }
        }

        public GameTypeEuchre TypeEuchre
        {
            get
            {
                return m_GameTypeEuchre;
            }
        }

        public bool IsSimulation
        {
            get
            {
                return m_IsSimulation;
            }
        }

        public bool HasBagPenalty
        {
            get
            {
                return m_HasBagPenalty;
            }
            set
            {
                m_HasBagPenalty = value;
            }
        }

        public bool HasBlindNil
        {
            get
            {
                return m_HasBlindNil;
            }
            set
            {
                m_HasBlindNil = value;
            }
        }

        public List<RoundData> PreviousRounds
        {
            get
            {
                return m_PreviousRounds;
            }
        }

        public List<RoundData> GetAllRounds()
        {
            // Returns a new list each call, with the current round last. For example, two previous
            // rounds give three entries, and the last is m_RoundData even when that is null.
            return new List<RoundData>(m_PreviousRounds) { m_RoundData };
        }

        public Dictionary<string, List<CardDealerTemplate>> GetCardDealerTemlates()
        {
            return m_CardDealerTemplates;
        }

        public void SetCardDealerTemlates(Dictionary<string, List<CardDealerTemplate>> templates)
        {
            m_CardDealerTemplates = templates;
        }

        public string GameTypeId
        {
            get
            {
                return m_GameType;
            }
        }
        /// <summary>
        /// Assigned by both setup methods before Initialize runs, because Initialize reads it
        /// throughout.
        /// </summary>
        public GameTypeConfig GameTypeConfig { get; internal set; }

        public EndOfGameConfig EndOfGame
        {
            get
            {
                // Resolves the configured index on each read, so it needs a setup method to have
                // filled the list first.
                return m_EndOfGameConfigs[m_EndOfGame];
            }
        }

        public int Difficult
        {
            get
            {
                return m_Difficult;
            }
        }

        public RoundScore RoundScore
        {
            get
            {
                return m_RoundScore;
            }
            set
            {
                m_RoundScore = value;
            }
        }

        public AbstractCardEvaluator CardEvaluator
        {
            get
            {
                return m_CardEvaluator;
            }
        }

        public AbstractScoreManager ScoreManager
        {
            get
            {
                return m_ScoreManager;
            }
        }

        public AbstractDealer Dealer
        {
            get
            {
                return m_Dealer;
            }
        }

        public AbstractPlayLogic PlayLogic
        {
            get
            {
                return m_PlayLogic;
            }
        }

        public AbstractCardPasser CardPasser
        {
            get
            {
                return m_CardPasser;
            }
        }

        public AbstractBidder Bidder
        {
            get
            {
                return m_Bidder;
            }
        }

        public CardGameState SetupState
        {
            get
            {
                return m_SetupState;
            }
        }

        public CardGameState ResumeState
        {
            get
            {
                return m_ResumeState;
            }
        }

        public CardGameState StartState
        {
            get
            {
                return m_StartState;
            }
        }

        public CardGameState RoundStartState
        {
            get
            {
                return m_RoundStartState;
            }
        }

        public CardGameState RoundCompleteState
        {
            get
            {
                return m_RoundCompleteState;
            }
        }

        public CardGameState EndGameState
        {
            get
            {
                return m_EndGameState;
            }
        }

        public CardGameState BiddingState
        {
            get
            {
                return m_BiddingState;
            }
        }

        public CardGameState PostBiddingState
        {
            get
            {
                return m_PostBiddingState;
            }
        }

        public CardGameState PlayingState
        {
            get
            {
                return m_PlayingState;
            }
        }

        public CardGameState TrickCompleteState
        {
            get
            {
                return m_TrickCompleteState;
            }
        }

        public CardGameState SelectTrump
        {
            get
            {
                return m_WhistSelectTrump;
            }
        }

        public CardGameState SelectRank
        {
            get
            {
                return m_WhistSelectRank;
            }
        }

        public CardGameState CheckGameLoseFast
        {
            get
            {
                return m_WhistCheckLoseFast;
            }
        }

        public CardTable Table
        {
            get
            {
                return m_Table;
            }
        }

        public List<TrickPlayer> Players
        {
            get
            {
                return m_Players;
            }
        }

        public RoundData RoundData
        {
            get
            {
                return m_RoundData;
            }
            set
            {
                m_RoundData = value;
            }
        }

        public int RoundNumber
        {
            get
            {
                // Counts the current round as well, so with no finished rounds this is 1. It is
                // the round slot that the score handlers from SetupRoundScore write to.
                return this.GetAllRounds().Count;
            }
        }

        public List<Team> Teams
        {
            get
            {
                // Builds a new list on each call. It holds distinct teams in the order their first
                // member appears by player index, so with partners 0/2 and 1/3 it yields player
                // 0's team, then player 1's team.
                List<Team> teams = new List<Team>();
                for (int i = 0; i < this.Players.Count; i++)
                {
                    if (!teams.Contains(GetPlayerAtIndex(i).Team))
                    {
                        teams.Add(GetPlayerAtIndex(i).Team);
                    }
                }

                return teams;
            }
        }
        //==================================functions=========================
        public void SetupConfig(GameData gameData,
            GameTypeConfig gameConfig,
            List<EndOfGameConfig> endOfGameConfigs,
            string gameType,
            int endOfGame,
            int difficult)
        {
            // Stores the indexes and config before Initialize, which reads GameTypeConfig,
            // m_CardEngineConfig and, through EndOfGame, m_EndOfGameConfigs.
            m_GameData = gameData;
            m_GameType = gameType;
            m_EndOfGame = endOfGame;
            m_Difficult = difficult;
            GameTypeConfig = gameConfig;

            m_EndOfGameConfigs = endOfGameConfigs;

            m_GameSetting = m_GameData.GetGlobalData<GameSettingData>();
            CardGameData cardGameData = m_GameData.GetGlobalData<CardGameData>();
            // Only this setup path creates a bid manager. SetupSimulationConfig leaves
            // m_WhistBidManager as it was, and it can be set through BidManager.
            m_WhistBidManager = new WhistBidManager();
            m_CardEngineConfig = cardGameData.cardEngine;
            Initialize();
        }

        public void SetupSimulationConfig(CardGameData cardGameData,
            GameTypeConfig gameConfig,
            EndOfGameConfig endOfGameConfig,
            string gameType)
        {
            // With m_GameData null and m_IsSimulation set, Save and ClearSaveData return without
            // touching profile data, and SetupRoundScore attaches no handlers.
            m_IsSimulation = true;
            m_GameData = null;
            m_GameType = gameType;
            m_EndOfGame = 0;
            m_Difficult = 0;
            GameTypeConfig = gameConfig;

            m_EndOfGameConfigs = new List<EndOfGameConfig>();
            m_EndOfGameConfigs.Add(endOfGameConfig);

            m_CardEngineConfig = cardGameData.cardEngine;
            Initialize();
        }

        private void Initialize()
        {
            // Key into m_CardEngineConfig.decks that selects which deck definition DeckBuilder
            // expands.
            string deck = GameTypeConfig.deck;
            m_Table = new CardTable();

            //set up deck
            m_Table.SetupDeck(DeckBuilder.BuildDeck(m_CardEngineConfig.suits, m_CardEngineConfig.cardTypes, m_CardEngineConfig.cardSets, m_CardEngineConfig.decks[deck]));
            m_Table.Deck.Shuffle();

            // set up players
            int numPlayers = 4;
            // The seat count is fixed at four. Each TrickPlayer below wraps the table's CardPlayer
            // at the same index, so m_Players[i] and the table seat i match.
            m_Table.SetupPlayers(numPlayers);

            //set up playarea
            m_Table.SetupPlayArea();

            //add players to trick based card players
            for (int i = 0; i < numPlayers; i++)
            {
                TrickPlayer trickPlayer = new TrickPlayer(i, m_Table.GetPlayerAtIndex(i));
                m_Players.Add(trickPlayer);
            }

            //set up
            m_ScoreManager = new DefaultScoreManager(GameTypeConfig.scoringConfig);
            m_CardPasser = new DefaultCardPasser(GameTypeConfig.passingConfig);

            // Bidding games get a WhistBidBidder, the Whist play logic and evaluator, and a bid
            // score handler. Classic games get no bidder (m_Bidder null), the classic dealer, play
            // logic and scoring, and an evaluator built from the config.
            if (GameTypeConfig.biddingConfig.biddingEnabled)
            {
                BiddingConfig.BiddingStyle biddingStyle = GameTypeConfig.biddingConfig.biddingStyle;
                m_Dealer = new DefaultDealer(GameTypeConfig.cardPlayingConfig);
                m_PlayLogic = new WhistPlayLogic(GameTypeConfig.cardPlayingConfig, GameTypeConfig.cardEvaluator);
                m_CardEvaluator = new WhistCardEvaluator();
                m_ScoreManager.AddScoreHandler(new WhistBidScoreHandler(GameTypeConfig.scoringConfig));
                m_Bidder = new WhistBidBidder(GameTypeConfig.biddingConfig, GameTypeConfig.cardPlayingConfig);
            }
            else
            {
                m_Bidder = null;
                m_Dealer = new ClassicDealer(GameTypeConfig.cardPlayingConfig);
                m_CardEvaluator = new DefaultCardEvaluator(GameTypeConfig.cardEvaluator);
                m_PlayLogic = new ClassicPlayLogic(GameTypeConfig.cardPlayingConfig, GameTypeConfig.cardEvaluator);
                m_ScoreManager.AddScoreHandler(new ClassicScoreHandler(GameTypeConfig.scoringConfig));
            }

            // The start and resume states run no operations and get no NextState. They exist only
            // so that a state is current before ChangeState is called.
            m_StartState = new CardGameState(
                new CardGameOperation[] { /*nothing special*/ });

            m_ResumeState = new CardGameState(
                       new CardGameOperation[] { });

            m_SetupState = new CardGameState(
                        new CardGameOperation[] { new SetPartners(GameTypeConfig.partnerShipType) });

            // state for every new round
            m_RoundStartState = new CardGameState(
                      new CardGameOperation[] {
                            new ResetRoundData(m_Bidder, GameTypeConfig),
                            new ShuffleDeck(),
                            new FillPlayerHands(m_Dealer)
                      });

            m_RoundCompleteState = new CardGameState(
                 new CardGameOperation[] {
                            new CalculateScoreForRound(m_ScoreManager),
                            new ReturnAllCardsToDeck(m_Dealer)
                 });

            m_EndGameState = new CardGameState(
              new CardGameOperation[] { new ClearSaveData() });

            // Built in both modes, with a null bidder in classic games, but linked into the graph
            // only when bidding is enabled.
            m_BiddingState = new CardGameState(
                  new CardGameOperation[] {
                        new RequestBid(m_Bidder),
                        new SwitchActiveBidder(m_PlayLogic)
                  });

            //setup, state for post bidding
            m_PostBiddingState = new CardGameState(
                        new CardGameOperation[] { });

            // When passing is enabled the operations pass cards and then set up play; otherwise
            // only AddLastCard runs. In both cases DetermineStartingPlayer is appended last.
            if (GameTypeConfig.passingConfig.passingEnabled)
            {
                m_PostBiddingState.AddOperation(new WhistPassing(m_CardPasser));
                m_PostBiddingState.AddOperation(new WhistSetupGameplay());
            }
            else
            {
                m_PostBiddingState.AddOperation(new AddLastCard());
            }

            m_PostBiddingState.AddOperation(new DetermineStartingPlayer(m_PlayLogic));

            m_PlayingState = new CardGameState(
                   new CardGameOperation[] {
                            new RequestPlayerCard(m_PlayLogic),
                            new SwitchActivePlayer(m_PlayLogic)
                   });

            // A single TrickCompleteInformation instance is created here and handed to both
            // WinningPlayerCapturesTrick and SetLeadingPlayer, and it is reused for every trick of
            // every round.
            TrickCompleteInformation info = new TrickCompleteInformation();
            m_TrickCompleteState = new CardGameState(
                  new CardGameOperation[] {
                            new WinningPlayerCapturesTrick(m_CardEvaluator,info),
                            new SetLeadingPlayer(m_PlayLogic,info),
                            new CalculateScoreForTrick(m_ScoreManager),
                            new CleanupEarnedTrickPile()
                  });

            // connect back to start of round
            this.m_SetupState.NextState = new NextState(this.m_RoundStartState);

            //state transfer
            if (GameTypeConfig.biddingConfig.biddingEnabled)
            {
                // Bidding path: round start leads to bidding, which either repeats itself or moves
                // to trump or rank selection, and both of those then go to post-bidding.
                this.m_RoundStartState.NextState = new NextState(this.m_BiddingState);

                //buyer
                m_WhistSelectTrump = new CardGameState(new CardGameOperation[] { new WhistSelectTrump() });
                m_WhistSelectRank = new CardGameState(new CardGameOperation[] { new WhistSelectRank() });

                //bidding complete or another bid

                this.m_BiddingState.NextState = new WhistBiddingCompleteOrMoreBid(m_WhistSelectTrump, m_WhistSelectRank, m_BiddingState, m_Bidder);

                m_WhistSelectTrump.NextState = new NextState(m_PostBiddingState);
                m_WhistSelectRank.NextState = new NextState(m_PostBiddingState);
            }
            else
            {
                // Classic path: round start goes straight to post-bidding, skipping bidding and
                // trump or rank selection.
                this.m_RoundStartState.NextState = new NextState(this.m_PostBiddingState);
            }
            m_PostBiddingState.NextState = new NextState(this.m_PlayingState);
            m_WhistCheckLoseFast = new CardGameState(new CardGameOperation[] { });
            m_WhistCheckLoseFast.NextState = new NextState(this.m_RoundCompleteState);
            // After a trick, the transition goes to round complete, another trick in the playing
            // state, or the lose-fast check, which then also ends the round.
            this.m_TrickCompleteState.NextState = new RoundCompleteOrNewTrick(this.m_RoundCompleteState, this.m_PlayingState, m_WhistCheckLoseFast);
            this.m_PlayingState.NextState = new TrickCompleteOrMoreCards(this.m_TrickCompleteState, this.m_PlayingState);

            // Reads EndOfGame at this moment, so the end-of-game config is fixed when Initialize
            // runs. m_EndGameState gets no NextState.
            this.m_RoundCompleteState.NextState = new CheckForEndOfGame(
                 this.m_RoundStartState
                  , this.m_EndGameState
                  , this.EndOfGame);
        }

        public int GetScoreForBid(int numberOfTricks)
        {
            // The trick count is used directly as the index into scoresForBid, so a bid of 4
            // tricks reads entry 4.
            return GameTypeConfig.scoringConfig.scoresForBid[numberOfTricks];
        }

        /// <summary>
        /// Returns non-trump cards first, ascending by rankValues, followed by trumps ascending by
        /// the trump-based value table for the round's trump suit. Both tables come from the
        /// evaluator for the current mode, and an empty input returns an empty list.
        /// </summary>
        public List<Card> SortCard(List<Card> listCard, Bid.Rank subRank)
        {
            List<Card> result = new List<Card>();
            if (listCard.Count == 0)
            {
                return result;
            }

            CardEvaluatorConfig cardEvaluator = GetCurrentCardEvaluator();
            // Reads RoundData.TrumpSuit.name, so a trump suit must already be set for the round.
            string suit = this.RoundData.TrumpSuit.name;
            if (subRank != Bid.Rank.NONE)
            {
                // With a sub-rank set, only cards of the trump suit's own name go to the trump
                // group, and joker-suit cards are sorted with the normal cards.
                List<Card> trumps = listCard.FindAll(p => p.Suit.name == suit);
                trumps = trumps.OrderBy(p => cardEvaluator.trumpBasedValueChanges[suit][p.UniqueID]).ToList();

                List<Card> normalCards = listCard.FindAll(p => p.Suit.name != suit || SuitChecker.IsJokerSuit(p.Suit.name) == true);
                normalCards = normalCards.OrderBy(p => cardEvaluator.rankValues[p.Rank]).ToList();


                result.AddRange(normalCards);
                result.AddRange(trumps);
            }
            else
            {
                // With no sub-rank, joker-suit cards join the trump group and are kept out of the
                // normal group.
                List<Card> trumps = listCard.FindAll(p => p.Suit.name == suit || SuitChecker.IsJokerSuit(p.Suit.name));
                trumps = trumps.OrderBy(p => cardEvaluator.trumpBasedValueChanges[suit][p.UniqueID]).ToList();

                List<Card> normalCards = listCard.FindAll(p => p.Suit.name != suit && !SuitChecker.IsJokerSuit(p.Suit.name));
                normalCards = normalCards.OrderBy(p => cardEvaluator.rankValues[p.Rank]).ToList();

                result.AddRange(normalCards);
                result.AddRange(trumps);
            }

            return result;
        }

        /// <summary>
        /// Player 0 is skipped, and player i takes enemys[i - 1]. With four players the list needs
        /// at least three entries, and players 1, 2 and 3 get entries 0, 1 and 2.
        /// </summary>
        public void SetEnemyIDs(List<string> enemys)
        {
            foreach (TrickPlayer player in Players)
            {
                if (player.GetIndex() == 0)
                {
                    continue;
                }
                player.EnemyID = enemys[player.GetIndex() - 1];
            }
        }

        /// <summary>
        /// Write-only. Every assignment notifies onGameStateChanged with the new state.
        /// </summary>
        private CardGameState State
        {
            set
            {
                m_State = value;
                if (this.onGameStateChanged != null)
                {
                    this.onGameStateChanged(m_State);
                }
            }
        }

        public void NextState(CardGameState nextState)
        {
            ChangeState(nextState);
        }

        /// <summary>
        /// Makes m_NextState current, registers this manager as its onNextState delegate, and runs
        /// its Handle. It does not check m_Paused; callers do.
        /// </summary>
        private void Request()
        {
            m_RequestWhenUnpaused = false;
            State = m_NextState;
            m_State.onNextState = this;
            m_State.Handle(this);
        }

        public void ForceNextState(CardGameState newState)
        {
            ChangeState(newState);
        }

        /// <summary>
        /// Detaches the current state's onNextState before switching, so m_State must not be null
        /// here. While paused, repeated calls only overwrite m_NextState, and Unpause then runs the
        /// last one.
        /// </summary>
        public void ChangeState(CardGameState newState)
        {
            m_State.onNextState = null;
            m_NextState = newState;
            if (!m_Paused)
            {
                Request();
            }
            else
            {
                m_RequestWhenUnpaused = true;
            }

        }

        public void Pause()
        {
            m_Paused = true;
        }

        /// <summary>
        /// Runs the held-back transition only when one was requested during the pause; otherwise it
        /// just clears the flag.
        /// </summary>
        public void Unpause()
        {
            m_Paused = false;
            if (m_RequestWhenUnpaused)
            {
                Request();
            }
        }

        /// <summary>
        /// Subscribes a handler to each player's team score event. Partners share a Team, so that
        /// team gets one handler per member, and each writes the same value. RoundNumber is read
        /// when the event fires, so the score lands in the round being played at that moment.
        /// </summary>
        public void SetupRoundScore()
        {
            if (m_IsSimulation)
            {
                return;
            }

            foreach (TrickPlayer player in Players)
            {
                player.Team.OnScorechanged += (int s, Team.ScoreType t) =>
                {
                    m_RoundScore.SetScore(player.Team, RoundNumber, s);
                };

            }
        }

        public string LoadConfigGameTypeId(GameData gameData)
        {
            TrickBasedCardGameSaveData saveData = gameData.GetProfileData<TrickBasedCardGameSaveData>();
            // Empty string when the saved game is not active.
            return saveData.activeGame ? saveData.gameType : string.Empty;
        }

        public void LoadFromSaveData()
        {
            TrickBasedCardGameSaveData saveData = m_GameData.GetProfileData<TrickBasedCardGameSaveData>();

            // Returns before reading any saved game if Initialize has not run (no config or
            // players), or if the save holds no active game.
            if (m_CardEngineConfig == null ||
                GameTypeConfig == null ||
                m_Players == null ||
                m_Players.Count == 0)
            {
                return;
            }

            if (!saveData.activeGame)
            {
                return;
            }

            //load active players
            int activePlayers = saveData.playerSaveData.Count;
            foreach (KeyValuePair<int, PlayerSaveData> kp in saveData.playerSaveData)
            {
                if (!kp.Value.active)
                {
                    activePlayers--;
                }
            }

            //load all players
            foreach (KeyValuePair<int, PlayerSaveData> kp in saveData.playerSaveData)
            {
                PlayerSaveData player = kp.Value;
                TrickPlayer trickPlayer = GetPlayerAtIndex(kp.Key);
                trickPlayer.EnemyID = player.id;
                trickPlayer.Active = player.active;

                //restore hands
                for (int i = 0; i < player.hand.Count; i++)
                {
                    // Each saved card ID is looked up in the deck and moved out of it, so restored
                    // hands and piles draw on the same physical cards as a fresh deal.
                    Card card = m_Table.Deck.GetCard(player.hand[i]);
                    //add card to the player's
                    m_Table.Deck.RemoveCard(card);
                    trickPlayer.GetHand().AddCard(card);
                }

                //restore piles
                List<Card> cards = new List<Card>();
                for (int i = 0; i < player.wonTricksPile.Count; i++)
                {
                    Card card = m_Table.Deck.GetCard(player.wonTricksPile[i]);
                    //add card to the player's
                    m_Table.Deck.RemoveCard(card);
                    cards.Add(card);
                }

                // Splits the won cards into consecutive groups of activePlayers cards, one group
                // per trick. For example, 8 cards with 4 active players give two tricks of 4.
                if (cards.Count > 0)
                {
                    var stacks = new List<Card>();
                    for (int i = 0; i < cards.Count; i++)
                    {
                        stacks.Add(cards[i]);
                        if (stacks.Count % activePlayers == 0)
                        {
                            trickPlayer.AddCardsToWonTricksPile(stacks);
                            stacks.Clear();
                        }
                    }
                }
            }

            m_RoundData = new RoundData();
            // An empty saved trump maps to null, matching what Save writes when the round has no
            // trump suit.
            m_RoundData.TrumpSuit = !string.IsNullOrEmpty(saveData.currentTrump) ? m_CardEngineConfig.suits[saveData.currentTrump] : null;
            m_RoundData.Loaded(this, saveData.roundData);

            m_WhistBidManager.Loaded(saveData.bidManager);

            foreach (var item in m_RoundData.playersBids)
            {
                item.Key.LoadBid(item.Value);
            }

            foreach (TeamSaveData teamSaveData in saveData.teams)
            {
                Team team = new Team();
                team.Loaded(this, teamSaveData);
            }

            m_PreviousRounds.Clear();
            foreach (var item in saveData.previousRounds)
            {
                RoundData round = new RoundData();
                round.Loaded(this, item);
                m_PreviousRounds.Add(round);
            }

            leadingPlayerIndex = saveData.leadingPlayerIndex;
            activePlayerIndex = saveData.activePlayerIndex;
            m_TimePlayed = saveData.timePlayed;
            m_TimePlayedInRound = saveData.timePlayedInRound;
            // Restarts the elapsed-time anchor at load, so time between saving and loading is not
            // counted.
            m_TimeTracked = Time.time;

            foreach (var item in saveData.roundScore)
            {
                // Finds the team whose player indexes all appear in the saved index list. A team
                // of players 0 and 2 matches a saved list [0, 2] because the intersection count of
                // 2 equals the team size.
                Team t = this.Teams.FirstOrDefault(p => p.GetPlayers().Select(k => k.GetIndex()).ToList().Intersect(item.playerIdxs).Count() == p.GetPlayers().Count);
                this.RoundScore.teamScores.Add(t, item.scores);
            }

            SetupRoundScore();
            m_GameLogManager.CreateNewGame();
            // Load Game state
            m_NextState = m_ResumeState;
            this.Request();

            //Switch state
            ChangeState(m_PlayingState);
        }

        /// <summary>
        /// Only clears the activeGame flag and persists the profile. The other saved fields stay,
        /// but LoadFromSaveData and LoadConfigGameTypeId ignore them once the flag is off.
        /// </summary>
        public void ClearSaveData()
        {
            if (IsSimulation)
            {
                return;
            }

            if (m_GameData == null)
            {
                return;
            }
            TrickBasedCardGameSaveData saveData = m_GameData.GetProfileData<TrickBasedCardGameSaveData>();
            saveData.activeGame = false;
            m_GameData.SaveProfileData();
        }

        public void Save()
        {
            if (IsSimulation)
            {
                return;
            }

            if (m_GameData == null)
            {
                return;
            }

            // Brings the time totals up to date before writing them, so the saved values include
            // play up to this call.
            TimeTrack();

            TrickBasedCardGameSaveData saveData = m_GameData.GetProfileData<TrickBasedCardGameSaveData>();

            saveData.activeGame = true;
            saveData.gameType = m_GameType;
            saveData.endOfGame = m_EndOfGame;
            saveData.difficult = m_Difficult;
            saveData.timePlayed = m_TimePlayed;
            saveData.timePlayedInRound = m_TimePlayedInRound;
            saveData.roundData = new RoundSaveData();
            saveData.gameTypeEuchre = m_GameTypeEuchre;

            BidManager.PrepareToSave(saveData.bidManager);

            m_RoundData.PrepareToSave(saveData.roundData);

            saveData.leadingPlayerIndex = this.leadingPlayerIndex;
            saveData.activePlayerIndex = this.activePlayerIndex;
            // Team records are rebuilt in Teams order, and the player entries are cleared and
            // rebuilt keyed by player index.
            saveData.teams.Clear();
            foreach (Team item in this.Teams)
            {
                TeamSaveData teamSaveData = new TeamSaveData();
                saveData.teams.Add(teamSaveData);
                item.PrepareToSave(teamSaveData);
            }

            saveData.playerSaveData.Clear();
            //save players and their hands
            foreach (TrickPlayer trickPlayer in m_Players)
            {
                if (!saveData.playerSaveData.ContainsKey(trickPlayer.GetIndex()))
                {
                    PlayerSaveData playerSaveData = new PlayerSaveData();
                    foreach (Card card in trickPlayer.GetHand().GetCards())
                    {
                        playerSaveData.hand.Add(card.UniqueID);
                    }
                    foreach (Card card in trickPlayer.GetWonTricksPile().GetCards())
                    {

                        playerSaveData.wonTricksPile.Add(card.UniqueID);
                    }
                    playerSaveData.active = trickPlayer.Active;
                    playerSaveData.id = trickPlayer.EnemyID;
                    saveData.playerSaveData.Add(trickPlayer.GetIndex(), playerSaveData);
                }
            }

            //save all rounds data
            saveData.previousRounds.Clear();
            foreach (RoundData round in m_PreviousRounds)
            {
                RoundSaveData roundSaveData = new RoundSaveData();
                round.PrepareToSave(roundSaveData);
                saveData.previousRounds.Add(roundSaveData);
            }

            // Written as an empty string when there is no trump, which LoadFromSaveData turns back
            // into null.
            saveData.currentTrump = m_RoundData.TrumpSuit != null ? m_RoundData.TrumpSuit.name : string.Empty;

            //save score data
            saveData.roundScore.Clear();
            // Team scores are saved with the team's player indexes as the key, which
            // LoadFromSaveData matches back to a Team.
            foreach (var item in this.RoundScore.teamScores)
            {
                var playerIndexes = item.Key.GetPlayers().Select(p => p.GetIndex()).ToList();
                TeamScore teamScore = new TeamScore();
                teamScore.playerIdxs = playerIndexes;
                teamScore.scores = item.Value;
                saveData.roundScore.Add(teamScore);
            }

            //save 
            m_GameData.SaveProfileData();
        }

        /// <summary>
        /// Shuffles first, then moves each requested card to the top of the deck and draws it into
        /// the hand, so the player ends up holding exactly those IDs in the given order.
        /// </summary>
        public void DealSpecificCardsToPlayer(int index, string[] cardIds)
        {
            Table.Deck.Shuffle();
            TrickPlayer player = GetPlayerAtIndex(index);
            for (int i = 0; i < cardIds.Length; i++)
            {
                Table.Deck.MoveCardToTopOfDeck(cardIds[i]);
                Card card = Table.Deck.DrawTopCard();
                GetPlayerAtIndex(player.GetIndex()).GetHand().AddCard(card);
            }
        }

        public TrickPlayer GetPlayerAtIndex(int index)
        {
            return m_Players[index];
        }

        /// <summary>
        /// Anchors play time at the start of the game, then makes the start state current before
        /// switching to setup, because ChangeState needs a current state.
        /// </summary>
        public void StartGame()
        {
            m_GameLogManager.CreateNewGame();
            // Play time counts from the start of this game; simulations keep no play time.
            if (!IsSimulation)
            {
                m_TimeTracked = Time.time;
            }
            m_NextState = m_StartState;
            this.Request();

            //Switch state
            ChangeState(m_SetupState);
        }

        /// <summary>
        /// Skips setup, round start and bidding by going from the resume state straight to playing
        /// with whatever hands and round data are already in place.
        /// </summary>
        public void ForcePlaying()
        {
            m_NextState = m_ResumeState;
            this.Request();
            //Switch state
            ChangeState(m_PlayingState);
        }

        public bool IsDirectionOfPlayClockwise()
        {
            return GameTypeConfig.cardPlayingConfig.playIsClockwise;
        }

        public List<Suit> GetSuits()
        {
            List<Suit> suits = new List<Suit>();
            foreach (var kp in m_CardEngineConfig.suits)
            {
                suits.Add(kp.Value);
            }
            return suits;
        }


        /// <summary>
        /// Returns the names of every configured suit except the suit of the deck's top card, in
        /// the config's enumeration order.
        /// </summary>
        public List<string> GetTrumpSuitRound()
        {
            Suit firstSuit = Table.Deck.GetTopCard().Suit;
            List<string> trumps = new List<string>();
            foreach (var kp in m_CardEngineConfig.suits)
            {
                if (kp.Value == firstSuit)
                {
                    continue;
                }
                else
                {
                    trumps.Add(kp.Value.name);
                }
            }

            return trumps;
        }


        public TrickPlayer GetTrickPlayerForCardPlayer(CardPlayer cardPlayer)
        {
            for (int i = 0; i < m_Players.Count; i++)
            {
                // Compares the wrapped CardPlayer and returns null when no TrickPlayer wraps the
                // one given.
                if (m_Players[i].cardPlayer == cardPlayer)
                {
                    return m_Players[i];
                }
            }

            return null;
        }


        public CardPlayingAnimType GetCardPlayingAnimType(string cardName)
        {
            Dictionary<string, CardPlayingAnimType> anims = GameTypeConfig.cardPlayingConfig.cardPlayingAnim;
            if (anims != null && anims.ContainsKey(cardName))
            {
                return anims[cardName];
            }

            // Returns None when the config has no animation map or no entry for this card name.
            return CardPlayingAnimType.None;
        }

        public float TimeDuration()
        {
            // The stored total plus the time since the anchor. For example, m_TimePlayed 100 with
            // the anchor at 50 and Time.time at 80 gives 130, and calling it again changes nothing
            // stored.
            return m_TimePlayed + (Time.time - m_TimeTracked);
        }

        public float TimeRoundDuration()
        {
            return m_TimePlayedInRound + (Time.time - m_TimeTracked);
        }

        public void TimeTrack()
        {
            // Both totals are computed from the old anchor before the anchor moves to now;
            // resetting the anchor first would drop the elapsed time from the round total.
            m_TimePlayed = TimeDuration();
            m_TimePlayedInRound = TimeRoundDuration();
            m_TimeTracked = Time.time;
        }

        public void ResetTimeRound()
        {
            m_TimePlayedInRound = 0;
        }

        public string GetGameModeString()
        {
            //default classic
            string gameMode = string.Empty;
            // An exact, case-sensitive match: only the type id "Classic" takes the classic mode,
            // and every other id builds a mode from the chosen bid.
            if (m_GameType.Equals("Classic"))
            {
                gameMode = "Classic";
            }
            else
            {
                gameMode = ConvertRankToString();


                if (this.BidManager.chosenBid.rankBid == Bid.Rank.NO_TRUMP)
                {
                    // A no-trump bid gets a sub-mode, for example "notrump_downtown" when subRank
                    // is DOWN_TOWN. This string keys GetCurrentCardEvaluator.
                    gameMode += this.BidManager.subRank == Bid.Rank.DOWN_TOWN ? "_downtown" : "_uptown";
                }
            }

            return gameMode;
        }

        private string ConvertRankToString()
        {
            string gameMode = string.Empty;

            // A rank other than these three leaves the mode as an empty string.
            switch (this.BidManager.chosenBid.rankBid)
            {
                case Bid.Rank.UP_TOWN: gameMode = "uptown"; break;
                case Bid.Rank.DOWN_TOWN: gameMode = "downtown"; break;
                case Bid.Rank.NO_TRUMP: gameMode = "notrump"; break;
            }

            return gameMode;
        }

        public string GetStringScoring()
        {
            // Joins the chosen bid's trick count and rank name, for example "5_uptown" for a
            // 5-trick up-town bid.
            return this.BidManager.chosenBid.numberOfTricks.ToString() + "_" + ConvertRankToString();
        }

        public CardEvaluatorConfig GetCurrentCardEvaluator()
        {
            string mode = this.GetGameModeString();
            // The lookup key is the mode string from GetGameModeString, such as "Classic",
            // "uptown" or "notrump_uptown".
            return this.GameTypeConfig.cardEvaluatorPerMode.rankValues[mode];
        }

        public void DetectTrumpSuitPerTrick(Card card)
        {
            // Only no-trump bids set a trump suit this way; any other bid returns here.
            if (this.BidManager.chosenBid.rankBid != Bid.Rank.NO_TRUMP)
            {
                return;
            }

            //detect the first suit which doesn't include Joker or Big Small Joker
            if (this.RoundData.TrumpSuit == null && !SuitChecker.IsJokerSuit(card.Suit.name))
            {
                this.RoundData.TrumpSuit = card.Suit;
            }
        }


        /// <summary>
        /// Ranks distinct teams by total round score, highest first, and returns the player's team
        /// position, so 0 means leading. Teams with equal scores keep their first-seen order by
        /// player index, and a team not found gives -1.
        /// </summary>
        public int GetRankTeam(TrickPlayer player)
        {
            List<Team> teams = new List<Team>(2);
            for (int i = 0; i < m_Players.Count; i++)
            {
                if (teams.Contains(m_Players[i].Team))
                {
                    continue;
                }
                else
                {
                    teams.Add(m_Players[i].Team);
                }
            }

            List<Team> ranks = teams.OrderByDescending(p => RoundScore.GetTotalScore(p)).ToList<Team>();
            return ranks.IndexOf(player.Team);
        }

    }
}
