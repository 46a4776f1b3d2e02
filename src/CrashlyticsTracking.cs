/*
 * Records game events as Crashlytics breadcrumbs and keeps the crash-report context current.
 * HandleEvent first writes a log line for the event through LogEvent. HandleSpecialEvent then sets
 * custom keys, the user identifier or an Answers purchase entry for a few specific ids. When the
 * payload is a CardGameManager, the log line is a snapshot of the match: elapsed time, game type,
 * round, win condition, AI difficulty, game speed, and per-player scores and ranks. Other payloads
 * are encoded to JSON with TinyJSON, and win-condition text uses the injected localization
 * manager.
 */
using UnityEngine;
using LanvaTia.App.Core.Event;
using Zenject;
using System.Collections.Generic;
using Jalnodor.Libraries.DarkMatter;
using LanvaTia.App.Core.Analytic;
using LanvaTia.App.Core.Data;
using LanvaTia.TrickBasedCardGame;
using TinyJSON;
using System;
using Fabric;
using Fabric.Crashlytics;
using LanvaTia.App.Localization;
using static Hearts.AI.CardGameAI;
using LanvaTia.App.InAppPurchaser.Data;
using Fabric.Answers;
using LanvaTia.App.InAppPurchaser.Events;

public class CrashlyticsTracking : MonoBehaviour, IGameEventHandler
{

    [Inject]
    private GameEventManager _eventManager;

    [Inject]
    private GameData _gameData;

    [Inject]
    private LocalizationManager _localization;

    public CrashlyticsTracking()
    {
    }

    void Start()
    {
        _eventManager.AddListener(this);
    }

    /// <summary>
    /// Every event gets a breadcrumb from LogEvent. HandleSpecialEvent then acts only on the ids
    /// that its switch lists.
    /// </summary>
    public void HandleEvent(int eventId, object data)
    {
        LogEvent(eventId, data);
        HandleSpecialEvent(eventId, data);
    }

    /// <summary>
    /// Writes the same line to the Unity console, wrapped in green rich-text color tags, and to
    /// Crashlytics. A null payload logs only the event name.
    /// </summary>
    private void LogEvent(int eventId, object data)
    {
        if (data != null)
        {
            try
            {
                // A payload that is not a CardGameManager makes this cast throw
                // InvalidCastException. The catch below then logs the event name with the payload
                // encoded as JSON instead.
                CardGameManager gameManager = (CardGameManager)data;
                if (!ReferenceEquals(gameManager, null))
                {
                    float timeDuration = gameManager.TimeDuration();
                    string gameType = gameManager.GameTypeId;
                    int gameRound = gameManager.RoundNumber;
                    string winCondition = GetWinConditionContent(gameManager.EndOfGame);
                    string aiDifficult = ((BaseDifficulty)gameManager.Difficult).ToString();
                    GameSpeed gameSpeed = _gameData.GetGlobalData<GameSettingData>().gameSpeed;
                    List<int> listScore = getListTotalScore(gameManager);
                    List<int> listRank = getListRank(gameManager);
                    // Scores and ranks are flattened by hand into text such as
                    // "Score=10,26,0,90,", with a trailing comma and one entry per player in
                    // Players order.
                    string scoreContent = "Score=";
                    foreach (int score in listScore)
                    {
                        scoreContent += score + ",";
                    }

                    string rankContent = "Rank=";
                    foreach (int rank in listRank)
                    {
                        rankContent += rank + ",";
                    }
                    Debug.Log("<color=green>" + FormatEvent(eventId, timeDuration, gameType, gameRound, winCondition, aiDifficult, gameSpeed, scoreContent, rankContent)+"</color>");
                    Crashlytics.Log(FormatEvent(eventId, timeDuration, gameType, gameRound, winCondition, aiDifficult, gameSpeed, scoreContent, rankContent));
                }
                else
                {
                    Debug.Log("<color=green>" + GetEventName(eventId) + "</color>: " + Encoder.Encode(data, EncoderOptions.Default));
                    Crashlytics.Log(GetEventName(eventId) + ": " + Encoder.Encode(data, EncoderOptions.Default));
                }
            }
            catch (Exception)
            {
                Debug.Log("<color=green>" + GetEventName(eventId) + "</color>: " + Encoder.Encode(data, EncoderOptions.Default));
                Crashlytics.Log(GetEventName(eventId) + ": " + Encoder.Encode(data, EncoderOptions.Default));
            }
        }
        else
        {
            Debug.Log("<color=green>" + GetEventName(eventId) +"</color>");
            Crashlytics.Log(GetEventName(eventId));
        }

    }

    /// <summary>
    /// Routes selected game ids to the per-event loggers below and returns true once a line is
    /// written. Any other id is logged as JSON only when its payload is non-null and not a
    /// CardGameManager. The method returns false otherwise, or when encoding throws.
    /// </summary>
    private bool LogSpecialEvent(int eventId, object data)
    {
        switch (eventId)
        {
            case GameEvent.Game.Start_Game:
                LogStartGame(eventId, data);
                return true;
            case GameEvent.Game.End_Game:
                LogEndGame(eventId, data, "game_finish");
                return true;
            case GameEvent.Game.Quit_Game:
                LogEndGame(eventId, data, "player_quit");
                return true;
            case GameEvent.Game.Shoot_The_Moon:
                LogShootTheMoon(eventId, data);
                return true;
            case GameEvent.Game.End_Round:
                LogEndRound(eventId, data);
                return true;
            case GameEvent.Game.Card_Played:
                LogCardPlay(eventId, data);
                return true;
            default:
                {
                    try
                    {
                        if (data != null && !(data is CardGameManager))
                        {
                            Crashlytics.Log(FormatEvent(eventId, Encoder.Encode(data, EncoderOptions.Default)));
                            return true;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                    return false;
                }
        }
    }

    /// <summary>
    /// Looks the id up in GameEvent.All.all. An unknown id yields an empty string, so its log line
    /// starts directly with the payload text or is empty.
    /// </summary>
    private string GetEventName(int eventId)
    {
        string result;
        if (GameEvent.All.all.TryGetValue(eventId, out result))
        {
            return result;
        }

        return string.Empty;
    }

    /// <summary>
    /// Joins the event name and the arguments, each turned into text by concatenation. For example,
    /// name "X" with arguments 1.5 and "fast" gives "X: 1.5,fast", and with no arguments it gives
    /// just "X".
    /// </summary>
    private string FormatEvent(int eventId, params object[] args)
    {
        string result = GetEventName(eventId);
        int size = args.Length;
        if (size > 0)
        {
            result += ": ";
            for (int i = 0; i < size; i++)
            {
                if (i < (size - 1))
                {
                    result += args[i] + ",";
                }
                else
                {
                    result += args[i];
                }
            }
        }
        return result;
    }

    private void LogCardPlay(int eventId, object data)
    {
        // Card-play payloads must hold a boxed float under "turn_duration" and a string under
        // "card_play_style". The float unboxing throws for any other numeric type.
        Dictionary<string, object> info = (Dictionary<string, object>)data;
        float timeDuration = (float)info["turn_duration"];
        string cardPlayStyle = (string)info["card_play_style"];
        Crashlytics.Log(FormatEvent(eventId, timeDuration, cardPlayStyle));
    }

    private void LogStartGame(int eventId, object data)
    {
        CardGameManager gameManager = (CardGameManager)data;
        float timeDuration = gameManager.TimeDuration();
        string gameType = gameManager.GameTypeId;
        int gameRound = gameManager.RoundNumber;
        string winCondition = GetWinConditionContent(gameManager.EndOfGame);
        string aiDifficult = ((BaseDifficulty)gameManager.Difficult).ToString();
        GameSpeed gameSpeed = _gameData.GetGlobalData<GameSettingData>().gameSpeed;
        List<int> listScore = getListTotalScore(gameManager);
        List<int> listRank = getListRank(gameManager);

        Crashlytics.Log(FormatEvent(eventId, timeDuration, gameType, gameRound, winCondition, aiDifficult, gameSpeed, listScore, listRank));
    }

    /// <summary>
    /// The reason passed in becomes the first field after the event name, which tells a finished
    /// game apart from one the player quit.
    /// </summary>
    private void LogEndGame(int eventId, object data, string reason)
    {
        CardGameManager gameManager = (CardGameManager)data;
        float timeDuration = gameManager.TimeDuration();
        string gameType = gameManager.GameTypeId;
        int gameRound = gameManager.RoundNumber;
        string winCondition = GetWinConditionContent(gameManager.EndOfGame);
        List<int> listScore = getListTotalScore(gameManager);
        List<int> listRank = getListRank(gameManager);
        Crashlytics.Log(FormatEvent(eventId, reason, timeDuration, gameType, gameRound, winCondition, listScore, listRank));

    }

    private void LogEndRound(int eventId, object data)
    {
        CardGameManager gameManager = (CardGameManager)data;
        float timeDuration = gameManager.TimeDuration();
        string gameType = gameManager.GameTypeId;
        int gameRound = gameManager.RoundNumber;
        string winCondition = GetWinConditionContent(gameManager.EndOfGame);
        List<int> listScore = getListTotalScore(gameManager);
        List<int> listRank = getListRank(gameManager);
        Crashlytics.Log(FormatEvent(eventId, timeDuration, gameType, gameRound, winCondition, listScore, listRank));
    }

    private void LogShootTheMoon(int eventId, object data)
    {
        CardGameManager gameManager = (CardGameManager)data;
        float timeDuration = gameManager.TimeDuration();
        string gameType = gameManager.GameTypeId;
        int gameRound = gameManager.RoundNumber;
        string winCondition = GetWinConditionContent(gameManager.EndOfGame);
        List<int> listScore = getListTotalScore(gameManager);
        List<int> listRank = getListRank(gameManager);
        Crashlytics.Log(FormatEvent(eventId, timeDuration, gameType, gameRound, winCondition, listScore, listRank));
    }

    /// <summary>
    /// Returns one rank per entry in Players, read by the player's team, so teammates repeat the
    /// same value. The capacity of 4 is only a starting size.
    /// </summary>
    private List<int> getListRank(CardGameManager data)
    {
        List<int> listRank = new List<int>(4);
        int playerSize = data.Players.Count;
        TrickPlayer player = null;
        int rank = 0;
        for (int i = 0; i < playerSize; i++)
        {
            player = data.Players[i];
            rank = data.RoundScore.GetRank(player.Team);
            listRank.Add(rank);
        }

        return listRank;
    }

    /// <summary>
    /// Works like getListTotalScore but reads each team's score for a single given round.
    /// </summary>
    private List<int> getListScore(CardGameManager data, int roundNumber)
    {
        List<int> listScore = new List<int>(4);
        int playerSize = data.Players.Count;
        TrickPlayer player = null;
        int value = 0;
        for (int i = 0; i < playerSize; i++)
        {
            player = data.Players[i];
            value = data.RoundScore.GetScore(player.Team, roundNumber);
            listScore.Add(value);
        }

        return listScore;
    }

    /// <summary>
    /// Returns each player's team total in Players order. An empty player list gives an empty list.
    /// </summary>
    private List<int> getListTotalScore(CardGameManager data)
    {
        List<int> listScore = new List<int>(4);
        int playerSize = data.Players.Count;
        TrickPlayer player = null;
        int value = 0;
        for (int i = 0; i < playerSize; i++)
        {
            player = data.Players[i];
            value = data.RoundScore.GetTotalScore(player.Team);
            listScore.Add(value);
        }

        return listScore;
    }

    /// <summary>
    /// Sets state on Crashlytics and Answers for a few ids instead of adding log lines. Every other
    /// id is ignored.
    /// </summary>
    private void HandleSpecialEvent(int eventId, object data)
    {
        switch (eventId)
        {
            case GameEvent.Misc.Pressed_Checkpoint:
                // The checkpoint payload must be a string. It is stored under the "location" key,
                // and each later checkpoint replaces it.
                string location = (string)data;
                Crashlytics.SetKeyValue("location", location);
                break;
            // These keys stay set on later reports until the next Start_Game overwrites them.
            case GameEvent.Game.Start_Game:
                CardGameManager gameManager = (CardGameManager)data;

                string gameType = gameManager.GameTypeId;
                string winCondition = GetWinConditionContent(gameManager.EndOfGame);
                string aiDifficult = ((BaseDifficulty)gameManager.Difficult).ToString();
                string gameSpeed = _gameData.GetGlobalData<GameSettingData>().gameSpeed.ToString();
                Crashlytics.SetKeyValue("game_round", gameManager.RoundNumber.ToString());
                Crashlytics.SetKeyValue("game_type", gameType);
                Crashlytics.SetKeyValue("win_condition", winCondition);
                Crashlytics.SetKeyValue("ai_difficult", aiDifficult);
                Crashlytics.SetKeyValue("game_speed", gameSpeed);
                break;
            case GameEvent.Misc.New_User_Guid:
                // The identifier is read from the DarkMatter singleton, not from the payload, so
                // this event only signals that the id changed.
                string userId = DarkMatter.Instance.userID;
                Crashlytics.SetUserIdentifier(userId);
                break;
            case GameEvent.IAP.Purchase_Success:
                {
                    // Purchase payloads must hold the product id string and a ProductMetadata
                    // under "metadata". The price, currency and title come from that metadata.
                    Dictionary<string, object> info = (Dictionary<string, object>)data;
                    string productId = (string)info["productId"];
                    ProductMetadata metadata = (ProductMetadata)info["metadata"];

                    Answers.LogPurchase(
                        price: metadata.localizedPrice,
                        currency: metadata.isoCurrencyCode,
                        success: true,
                        itemName: metadata.localizedTitle,
                        itemType: "IAP",
                        itemId: productId
                        );
                }
                break;
        }
    }

    /// <summary>
    /// Uses the same labelling as the analytics tracker, but with localized units. A Point limit of
    /// 1 gives "1 " plus the POINT text, and 2 or more uses POINTS. Any other condition gives the
    /// number followed by a space.
    /// </summary>
    private string GetWinConditionContent(EndOfGameConfig config)
    {
        int value = config.maxValue;
        string subContent = string.Empty;
        if (config.winCondition == EndOfGameConfig.WinCondition.Point)
        {
            if (config.maxValue == 0 || config.maxValue == 1)
            {
                subContent = _localization.GetString(LocalizationData.Text.POINT);
            }
            else
            {
                subContent = _localization.GetString(LocalizationData.Text.POINTS);
            }
        }
        else if (config.winCondition == EndOfGameConfig.WinCondition.Round)
        {
            if (config.maxValue == 0 || config.maxValue == 1)
            {
                subContent = _localization.GetString(LocalizationData.Text.ROUND);
            }
            else
            {
                subContent = _localization.GetString(LocalizationData.Text.ROUNDS);
            }
        }

        return string.Format("{0} {1}", value.ToString(), subContent);
    }
}
