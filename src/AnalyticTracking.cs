using UnityEngine;
using TrickCardGameWorld;
using LanvaTia.App.Core.Event;
using Zenject;
using System.Collections.Generic;
using Jalnodor.Libraries.DarkMatter;
using Hearts.ResultHistory.Data;
using LanvaTia.App.Core.Analytic;
using LanvaTia.App.Core.Data;
using LanvaTia.TrickBasedCardGame;
using static Hearts.AI.CardGameAI;
using Stores;
using Stores.Components;

/// <summary>
/// Forwards game events to the analytics manager as short menu codes plus an action label. It only
/// reads the payloads and never changes game state.
/// </summary>
public class AnalyticTracking : MonoBehaviour, IGameEventHandler
{
    [Inject]
    private GameEventManager _eventManager;
    [Inject]
    private AnalyticManager _analyticManager;
    [Inject]
    private GameData _gameData;

    public AnalyticTracking()
    {
    }

    void Start()
    {
        // The listener is registered in Start, after Zenject has filled the injected fields.
        // Nothing here removes it, so the manager keeps a reference past this object's lifetime.
        _eventManager.AddListener(this);
    }

    /// <summary>
    /// The three trackers run in this order for every event id. A tracker ignores ids it does not
    /// handle, so one event can produce sends from more than one tracker.
    /// </summary>
    public void HandleEvent(int eventId, object data)
    {

        TrackingButton(eventId, data);
        TrackingSession(eventId, data);
        TrackingOther(eventId, data);
    }

    private void TrackingButton(int eventID, object data)
    {
        string menu = string.Empty;
        switch (eventID)
        {
            case GameEvent.GameMenu.START_GAME:
                break;
            case GameEvent.MainMenu.LAUNCH_GAME:
                menu = "morfu";
                _analyticManager.SendAnalyticsEvent(menu, "launch");
                break;
            case GameEvent.MainMenu.EXIT_GAME:
                break;
            case GameEvent.MainMenu.PLAY_GAME:
                break;


            case GameEvent.ResultsMenu.PLAY_AGAIN_BUTTON:
                menu = "mrdr";
                _analyticManager.SendAnalyticsEvent(menu, "play again");
                break;
            case GameEvent.ResultsMenu.EXIT_GAME_BUTTON:
                menu = "mrdr";
                _analyticManager.SendAnalyticsEvent(menu, "back to main menu");
                break;


            case GameEvent.InterstitialAxdDialog.EVENT_ON_WATCH_AD_CLICK:
                menu = "iadr";
                _analyticManager.SendAnalyticsEvent(menu, "watch ad");
                break;
            case GameEvent.InterstitialAxdDialog.EVENT_ON_SKIP_AD_CLICK:
                menu = "iadr";
                _analyticManager.SendAnalyticsEvent(menu, "not now");
                break;


            case GameEvent.WittsBoard.OPEN_BID_DIALOG:
                menu = "witts";
                _analyticManager.SendAnalyticsEvent(menu, "bidding dialog");
                break;
            case GameEvent.WittsBoard.OPEN_PICK_TRUMP_DIALOG:
                menu = "witts";
                _analyticManager.SendAnalyticsEvent(menu, "trump selection dialog");
                break;
            case GameEvent.WittsBoard.OPEN_PASS_CARD_DIALOG:
                menu = "witts";
                _analyticManager.SendAnalyticsEvent(menu, "discard card dialog");
                break;


            // The payload must be a boxed bool. Any other type throws InvalidCastException here,
            // and a null payload throws NullReferenceException.
            case GameEvent.AdsPopUpDialog.TOGGLE_AD:
                menu = "lti";
                bool interstitialEnabler = (bool)data;
                string interstitialToggleText = (interstitialEnabler) ? "toggled on" : "toggled off";
                _analyticManager.SendAnalyticsEvent(menu, interstitialToggleText);
                break;
        }

        // These run after the switch for every event, including ones already sent above. They only
        // send when the id matches one of their own cases.
        TrackingSettingButton(eventID, data);
        TrackingRateDialogButton(eventID, data);
    }

    /// <summary>
    /// Only the three rate dialog ids set a label. Every other id leaves content empty, and nothing
    /// is sent.
    /// </summary>
    private void TrackingRateDialogButton(int eventID, object data)
    {
        string rateMenu = "rmdr";
        string content = string.Empty;
        switch (eventID)
        {
            case RateDialogEvents.RATE_LATER:
                content = "later";
                break;
            case RateDialogEvents.RATE_NO_THANKS:
                content = "no thanks";
                break;
            case RateDialogEvents.RATE_RATE_GAME:
                content = "rate game";
                break;
        }
        if (!string.IsNullOrEmpty(content))
        {
            _analyticManager.SendAnalyticsEvent(rateMenu, content, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// listRule is created empty and never filled, so this always returns the literal "null". The
    /// join loop below would give "a,b" for two entries.
    /// </summary>
    private string GetGameRuleString()
    {
        string content = string.Empty;
        List<string> listRule = new List<string>();
        GameSettingData gameSettingData = _gameData.GetGlobalData<GameSettingData>();

        if (listRule.Count == 0)
        {
            return "null";
        }

        for (int i = 0; i < listRule.Count; i++)
        {
            content += listRule[i];
            if (i < (listRule.Count - 1))
            {
                content += ",";
            }
        }

        return content;
    }

    /// <summary>
    /// Most cases only set a label here. The shared send at the end then reads newValue and
    /// oldValue from the payload.
    /// </summary>
    private void TrackingSettingButton(int eventID, object data)
    {
        string si = "si";
        string content = string.Empty;
        string ruleContent = "null";
        switch (eventID)
        {
            case GameEvent.Setting.SPEED_BUTTON_CLICK:
                content = "difficulty_setting";
                break;
            case GameEvent.Setting.ENDURANCE_BUTTON_CLICK:
                content = "game_speed";
                break;
            case GameEvent.Setting.EFFECTS_BUTTON_CLICK:
                content = "game_type_setting";
                break;
            case GameEvent.Setting.MUSIC_BUTTON_CLICK:
                content = "music_toggle";
                break;
            case GameEvent.Setting.RESTPRE_BUTTON_CLICK:
                content = "restore_purchases";
                break;
            case GameEvent.Setting.SOUND_BUTTON_CLICK:
                content = "sound_toggle";
                break;
            // Here the payload is a string-to-object map holding EndOfGameConfig values, not the
            // string map used below. That is why this case sends on its own and then clears
            // content.
            case GameEvent.Setting.ROUNDS_BUTTON_CLICK:
                ruleContent = GetGameRuleString();
                content = "win_condition_setting";
                Dictionary<string, object> winConditionInfo = (Dictionary<string, object>)data;
                string newValue = GetWinConditionContent((EndOfGameConfig)winConditionInfo["newValue"]);
                string oldValue = GetWinConditionContent((EndOfGameConfig)winConditionInfo["oldValue"]);
                _analyticManager.SendAnalyticsEvent(si, content, ruleContent, string.Empty, newValue, oldValue);
                // Clearing content skips the shared send below, which would otherwise cast this
                // payload to the wrong dictionary type and throw.
                content = string.Empty;
                break;
            case GameEvent.Setting.BLACKLADY_BUTTON_CLICK:
                content = "game_rule_setting";
                break;
            case GameEvent.Setting.MOONSHOT_BUTTON_CLICK:
                content = "game_rule_setting";
                break;
            case GameEvent.Setting.JOKERS_BUTTON_CLICK:
                content = "game_rule_setting";
                break;
            case GameEvent.Setting.TERMS_BUTTON_CLICK:
                content = "terms_of_service";
                break;
            case GameEvent.Setting.BLIND_BUTTON_CLICK:
                content = "card_rankings";
                break;
            case GameEvent.Setting.HOW_TO_PLAY_BUTTON_CLICK:
                content = "how_to_play";
                break;
            case GameEvent.Setting.PRIVACY_POLICY_BUTTON_CLICK:
                content = "privacy_policy";
                break;
            case GameEvent.Setting.SUPPORT_BUTTON_CLICK:
                content = "support";
                break;
            // Sent under the "witts" code with the payload string as the label. Returning early
            // skips the dictionary cast below. A null or non-string payload gives a null label.
            case GameEvent.Setting.CHANGELOG_BUTTON_CLICK:
                si = "witts";
                content = data as string;
                _analyticManager.SendAnalyticsEvent(si, content);
                return;
        }

        // The payload must be null or a Dictionary<string, string> with both "newValue" and
        // "oldValue" keys. Another type throws on the cast, and a missing key throws
        // KeyNotFoundException.
        if (!string.IsNullOrEmpty(content))
        {
            Dictionary<string, string> otherData = (Dictionary<string, string>)data;
            string newContent = otherData == null ? string.Empty : otherData["newValue"];

            string oldContent = otherData == null ? string.Empty : otherData["oldValue"];

            _analyticManager.SendAnalyticsEvent(si, content, string.Empty, string.Empty, newContent, oldContent);
        }
    }

    private void TrackingSession(int eventID, object data)
    {
        switch (eventID)
        {
            case GameEvent.Daily.PLAY_GAME:
                break;
        }
    }

    private void TrackingOther(int eventId, object data)
    {
        switch (eventId)
        {
            case GameEvent.Game.OPEN_REWARD_DIALOG:

                break;
            case GameEvent.Game.PLAY_AGAIN:

                break;
            case GameEvent.Game.EXIT_GAME:
                break;

            case GameEvent.Misc.PRESSED_CHECKPOINT:
                // data must be non-null here, or ToString throws.
                _analyticManager.SendAnalyticsEvent("cst", data.ToString());
                Debug.Log("TrackingOther -- cst");
                break;
        }
    }

    /// <summary>
    /// Builds a label such as "5 Rounds" or "1 Point". A value of 0 or 1 takes the singular form.
    /// Any other condition gives a trailing space, e.g. "3 ".
    /// </summary>
    private string GetWinConditionContent(EndOfGameConfig config)
    {
        int value = config.maxValue;
        string subContent = string.Empty;
        if (config.winCondition == EndOfGameConfig.WinCondition.Point)
        {
            if (config.maxValue == 0 || config.maxValue == 1)
            {
                subContent = "Point";
            }
            else
            {
                subContent = "Points";
            }
        }
        else if (config.winCondition == EndOfGameConfig.WinCondition.Round)
        {
            if (config.maxValue == 0 || config.maxValue == 1)
            {
                subContent = "Round";
            }
            else
            {
                subContent = "Rounds";
            }
        }

        return string.Format("{0} {1}", value, subContent);
    }
}
