/*
 * Creates a CardGameManager, wires it to the player, AI and seat views, and turns its state
 * changes into PlayMaker FSM events. StartOrResume reads the profile save: an active saved game is
 * resumed with its own type, end condition and difficulty, otherwise a new game starts from the
 * global settings. Both paths create a fresh manager, publish it in the FSM global GameMgr,
 * register state events, bind views, load avatars and set up the card AI. Each mapped state change
 * pauses the manager and sends the FSM the matching event.
 */
using System.Collections.Generic;
using System.Linq;

using HutongGames.PlayMaker;

using UnityEngine;
using UnityEngine.EventSystems;

using LanvaTia.TrickBasedCardGame;
using LanvaTia.App.Core.Data;
using Zenject;
using LanvaTia.App.Localization;
using LanvaTia.TrickBasedCardGame.AI;
using Hearts;
using Hearts.AI;
using Hearts.Config;
using LanvaTia.App.Core.Event;
using LanvaTia.App.AssetManagement;
using LanvaTia.App.Core.Data.V1;

public class GameView : MonoBehaviour
{
	#region Constant
	public const string FSM_EVENT_RESUME_GAME = "RESUME";
	public const string FSM_EVENT_START_GAME = "START_GAME";
	public const string FSM_EVENT_SETUP_STATE = "SETUP"; 
	public const string FSM_EVENT_BIDDING = "BIDDING";
	public const string FSM_EVENT_POST_BIDDING = "POST_BIDDING";
	public const string FSM_EVENT_PLAYING_STATE = "PLAYING";
	public const string FSM_EVENT_TRICK_COMPLETE = "TRICK_COMPLETE";
	public const string FSM_EVENT_ROUND_START = "ROUND_START"; 
	public const string FSM_EVENT_ROUND_COMPLETE = "ROUND_COMPELTE";
	public const string FSM_EVENT_END_GAME = "END_GAME";
	public const string FSM_EVENT_SELECT_TRUMP = "SELECT_TRUMP";
	public const string FSM_EVENT_SELECT_RANK = "SELECT_RANK";
	public const string FSM_EVENT_CHECK_WIN_FAST = "CHECK_WIN_FAST";
	public const string FSM_EVENT_CHECK_LOSE_FAST = "CHECK_LOSE_FAST";
	public const string FSM_EVENT_SHOW_ROUND_END = "SHOW_ROUND_END";
	public const string FSM_EVENT_SKIP_SHOW_ROUND_END = "SKIP_SHOW_ROUND_END";

	public const string FSM_VAR_GAME_MGR = "GameMgr";
	#endregion

	public PlayMakerFSM fsm;
	public PlayerView playerView;
	public List<AIPlayerView> aiViews;
	public CurrentTrumpUI currentTrumpUI;

    [Header("Handle Animation")]
    [SerializeField]
    PlayCardAnim _playCard;
    [SerializeField]
    PassCardAnim _passCard;
    [SerializeField]
    Seat _seat;

	[SerializeField]
	ISMCTSCardAI _cardAI; 

    [Inject]
    private GameData _gameData;
	[Inject]
	private ResourceLoader _resources;
	[Inject]
	private LocalizationManager _localization;
	[Inject]
	private GameEventManager _event;

	private CardGameManager _game;
	/// <summary>
	/// Null until StartGame or ResumGame runs; each of them replaces it with a new manager.
	/// </summary>
	public CardGameManager GameManager
	{
		get{ return _game; }
	}

	/// <summary>
	/// Keys are state objects of the current manager, so this map must be rebuilt whenever the
	/// manager changes.
	/// </summary>
	private Dictionary<CardGameState, string> mapEvents;
	
	public void FixDragThreshold()
	{
		int defaultThresholdAt160dpi = _gameData.GetGlobalData<VisualConfig>().dragThreshold;
		// Scales the setting by screen DPI relative to 160 and never goes below it; with a setting
		// of 10 at 320 dpi the threshold is 20, at 120 dpi 7.5 truncates to 7 and Max keeps 10,
		// and a reported dpi of 0 also keeps 10.
		int dragThreshold = Mathf.Max(defaultThresholdAt160dpi, (int)(defaultThresholdAt160dpi * Screen.dpi / 160.0f));
        EventSystem.current.pixelDragThreshold = dragThreshold;
        string info = string.Format("FixDragThreshold DPI {0} - Setting {1} - Threshold {2}", Screen.dpi, defaultThresholdAt160dpi, dragThreshold);
    }

	private void InitEvent()
	{
		// The collection initializer calls Add for each pair, so two entries sharing the same
		// state object throw ArgumentException.
		mapEvents = new Dictionary<CardGameState, string>
		{
			{ _game.StartState, FSM_EVENT_START_GAME },
			{ _game.ResumeState, FSM_EVENT_RESUME_GAME },
			{ _game.SetupState, FSM_EVENT_SETUP_STATE },
			{ _game.RoundStartState,FSM_EVENT_ROUND_START },
			{ _game.BiddingState, FSM_EVENT_BIDDING },
			{ _game.PostBiddingState, FSM_EVENT_POST_BIDDING },
			{ _game.PlayingState, FSM_EVENT_PLAYING_STATE },
			{ _game.TrickCompleteState, FSM_EVENT_TRICK_COMPLETE },
			{ _game.RoundCompleteState, FSM_EVENT_ROUND_COMPLETE },
			{ _game.EndGameState, FSM_EVENT_END_GAME },
			{ _game.CheckGameLoseFast, FSM_EVENT_CHECK_LOSE_FAST }
        };

		//Optional Events for different game types. Skip if null.
		if (_game.SelectTrump != null)
			mapEvents.Add(_game.SelectTrump, FSM_EVENT_SELECT_TRUMP);

		if (_game.SelectRank != null)
			mapEvents.Add(_game.SelectRank, FSM_EVENT_SELECT_RANK);
	}

	/// <summary>
	/// Seat 0 is the human player; aiViews[i] is bound to player i+1, so the order of the list
	/// decides which AI view shows which seat.
	/// </summary>
	public void BindingView()
	{
        _seat.Setup(_game);
        playerView.SetPlayer(_game.GetPlayerAtIndex(0));

		var listDiff = _gameData.GetGlobalData<AIData>();
		var ai = listDiff.GetAI((CardGameAI.BaseDifficulty)_game.Difficult);

		var settingData = _gameData.GetGlobalData<GameSettingData>();
        var animationConfig = _gameData.GetGlobalData<AnimationConfig>();
        float timeThink = animationConfig.speedAnim[settingData.gameSpeed].aiThinkTime.time.Random();
		var difficulty = listDiff.GetAI(settingData.gameDifficult);
		
        foreach (var aiView in aiViews)
		{

			var player = _game.GetPlayerAtIndex(aiViews.IndexOf(aiView) + 1);
			// Every AI view gets its own CardGameAI, all built from the difficulty the manager was
			// configured with.
			var playerAI = new CardGameAI(_game, player, ai);
			aiView.SetPlayer(player, playerAI, _game);
			aiView.GameType = _game.GameTypeId;
			aiView.uiView.SetPlayer(player);	
		}
	}

	public void LoadAvatar()
	{
		// Collects the packs of every player that has an enemy id and drops duplicates, so two
		// opponents sharing a pack prepare it once and a single LoadResources call loads them all.
		var opponents = _gameData.GetGlobalData<OpponentCharacterSet>();
		//Preload resource
		var packs = _game.Players.Where(p => !string.IsNullOrEmpty(p.EnemyID)).Select(p =>
		{
			var opponent = opponents.opponentCharacters.FirstOrDefault(c => c.id.Equals(p.EnemyID));
			return opponent.packName;
		}).Distinct();

		foreach (var pack in packs)
		{
			_resources.PrepareResourcePack(pack);
		}
		_resources.LoadResources();

		foreach (var aiView in aiViews)
		{
			var player = _game.GetPlayerAtIndex(aiViews.IndexOf(aiView) + 1);
				
			// Each AI view takes its name from the opponent entry's localization keys and its
			// avatar from the BundleAI asset named after the enemy id.
			var enemyData = opponents.opponentCharacters.FirstOrDefault(c => c.id.Equals(player.EnemyID));
			var resPack = _resources.GetResourcePack(enemyData.packName);
			var content = resPack.GetResourcesOfType<BundleAI>();
			var aiData = content.FirstOrDefault(c => c.name.Equals(player.EnemyID));

			aiView.uiView.Setup(
				_localization.GetString(enemyData.localizeGroup,enemyData.localizeKey),
				aiData.avatar,
				true
			);
		}		
	}

	public void UpdateUIGameType()
	{
		string gameType;
		var profile = _gameData.GetProfileData<TrickBasedCardGameSaveData>();
		if (profile != null && profile.activeGame)
			gameType = profile.gameType;
		else
		{
			var globalSetting = _gameData.GetGlobalData<GameSettingData>();
			gameType = globalSetting.gameType;
		}
    
		// Every view, human and AI, is set out of solo mode.
		playerView.uiView.SetSoloMode(false);
		foreach (var aiView in aiViews)
		{
			aiView.uiView.SetSoloMode(false);
		}
	}

	public void RegGameEvent()
	{
		InitEvent();
		// Must run after the manager is created and before it starts or loads, so that state
		// changes raised then reach the FSM.
		_game.onGameStateChanged += new CardGameManager.GameStateDelegate(CardGameStateChanged);
		_game.PostBiddingState.onComplete += new CardGameState.StateCompleteDelegate(OnPostBiddingComplete);
	}

	void OnDestroy()
	{
		// Removing a new delegate of the same target and method detaches the one added in
		// RegGameEvent, since delegates compare by target and method.
		_game.onGameStateChanged -= new CardGameManager.GameStateDelegate(CardGameStateChanged);
		_game.PostBiddingState.onComplete -= new CardGameState.StateCompleteDelegate(OnPostBiddingComplete);
	}

	public void StartOrResume()
	{
		var activeGame = _gameData.GetProfileData<TrickBasedCardGameSaveData>();
		if (activeGame != null && activeGame.activeGame)
		{
			ResumGame(activeGame);
		}
		else
		{
			StartGame();
		}
	}

	public void StartGame()
	{
		var opponents = _gameData.GetGlobalData<OpponentCharacterSet>();
		var gameSetting = _gameData.GetGlobalData<GameSettingData>();
		var games = _gameData.GetGlobalData<LanvaTia.App.Core.Data.V1.CardGameData>();
		var gameType = games.gameTypes[gameSetting.gameType];
		var endOfConfigs = games.endOfGameConfigs;

        _game = null;
        _game = new CardGameManager();
		// The FSM reads the manager through this global, so it must be set before any state event
		// is sent.
		FsmVariables.GlobalVariables.GetFsmObject(FSM_VAR_GAME_MGR).Value = _game;

        _game.SetupConfig(_gameData, gameType, endOfConfigs, gameSetting.gameType, gameSetting.endOfGameConfigIndex, (int) gameSetting.gameDifficult);
        
        // Sorts opponents by random keys from 0 to 99; OrderBy is stable, so opponents that draw
        // the same key keep their configured order.
        var preShuffleEnemies = opponents.opponentCharacters.OrderBy(o => UnityEngine.Random.Range(0, 100)).Select(o=>o.id).ToList();
		_game.SetEnemyIDs(preShuffleEnemies);
		_game.SetCardDealerTemlates(games.cardDealerTemplate);

		RegGameEvent();
		BindingView();
		LoadAvatar();
		UpdateUIGameType();

		// Uses the same end-of-game config index that was passed to SetupConfig.
		_cardAI.Setup(_game, _game.GameTypeId, endOfConfigs[gameSetting.endOfGameConfigIndex]);
						
		_game.StartGame();
	}

	private void ResumGame(TrickBasedCardGameSaveData saveData)
	{
        _game = null;
        _game = new CardGameManager();
		FsmVariables.GlobalVariables.GetFsmObject(FSM_VAR_GAME_MGR).Value = _game;

		var games = _gameData.GetGlobalData<LanvaTia.App.Core.Data.V1.CardGameData>();
		var settingData = _gameData.GetGlobalData<GameSettingData>();
		var gameType = games.gameTypes[saveData.gameType];
		var endOfConfigs = games.endOfGameConfigs;
        // Configuration comes from the save rather than the current settings, so a setting changed
        // since the save does not alter the resumed game.
        _game.SetupConfig(_gameData, gameType, endOfConfigs, saveData.gameType, saveData.endOfGame, saveData.difficult);
        _game.SetCardDealerTemlates(games.cardDealerTemplate);

        RegGameEvent();
		_cardAI.Setup(_game, _game.GameTypeId, endOfConfigs[saveData.endOfGame]);
		// Here the save is loaded before views are bound, so BindingView and LoadAvatar read the
		// restored players and enemy ids.
		_game.LoadFromSaveData();
		BindingView();
		LoadAvatar();
		UpdateUIGameType();
		UpdateUITrumpSuit(saveData.gameType);
	}

	private void UpdateUITrumpSuit(string gameType)
    {
        // Only the BidWhist type shows the winning bid; other types show just the trump suit in
        // the classic style.
        if (gameType == "BidWhist")
        {
			if (_game.RoundData.TrumpSuit != null)
				currentTrumpUI.SetCurrentTrump(_game.RoundData.TrumpSuit.name, true);

			var bid = _game.BidManager.chosenBid;
			if (bid != null)
			{
				// A no-trump bid also shows the bid manager's sub-rank; any other rank passes
				// NONE.
				if (bid.rankBid == Bid.Rank.NO_TRUMP)
				{
					currentTrumpUI.SetContent(bid.numberOfTricks, bid.rankBid, _game.BidManager.subRank);
				}
				else
				{
					currentTrumpUI.SetContent(bid.numberOfTricks, bid.rankBid, Bid.Rank.NONE);
				}
			}

            currentTrumpUI.EnableHolder();
            currentTrumpUI.UpdateBorderColor();
        }
		else
		{
			if (_game.RoundData.TrumpSuit != null)
				currentTrumpUI.SetCurrentTrumpClassic(_game.RoundData.TrumpSuit.name, false);
		}

	}

	#region cards logic
	public void Pause()
	{
		_game.Pause();
	}

	public void Unpause()
	{
		_game.Unpause();
	}

	private void CardGameStateChanged(CardGameState newState)
	{
		// States missing from the map are ignored and do not pause the game; the game stays paused
		// until Unpause is called.
		if (mapEvents.ContainsKey(newState))
		{
			Pause();
			var eventName = mapEvents[newState];
			fsm.SendEvent(eventName);
		}
	}
	#endregion

	#region hand
    /// <summary>
    /// The context menu entry lets this be run by hand from the Inspector.
    /// </summary>
    [ContextMenu("Update UI Dealer")]
    public void UpdateUIDealer()
    {
        // No round data means no dealer yet, so nothing is marked.
        if (GameManager.RoundData != null)
        {
            var dealer = GameManager.RoundData.GetDealer();
            playerView.uiView.SetDealer(playerView.TrickPlayer == dealer);

            foreach (var aiView in aiViews)
            {
                aiView.uiView.SetDealer(aiView.TrickPlayer == dealer);    
            }
        }
    }
	#endregion

	private void OnPostBiddingComplete()
	{

	}
}
