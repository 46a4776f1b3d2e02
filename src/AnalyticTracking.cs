/*
 * Turns game events into analytics calls. Each event id that reaches HandleEvent runs through a
 * chain of switches, and each case that matches sends a short category code and a readable label
 * through the injected analytics manager. HandleEvent calls TrackingButton, TrackingSession and
 * TrackingOther in that order. TrackingButton then always passes the same id on to the settings
 * and rate-dialog trackers, so several switches can check one id. The event payload comes along as
 * an untyped object, and its expected shape depends on the event.
 */
using UnityEngine;
using LanvaTia.App.Core.Event;
using Zenject;
using System.Collections.Generic;
using Jalnodor.Libraries.DarkMatter;
using LanvaTia.App.Core.Analytic;
using LanvaTia.App.Core.Data;
using LanvaTia.TrickBasedCardGame;
using static Hearts.AI.CardGameAI;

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
        // Subscribes this component so that events raised through the manager reach HandleEvent.
        // This relies on the injected _eventManager already being set when Unity calls Start.
        _eventManager.AddListener(this);
    }

    /// <summary>
    /// Entry point for every event. The id is offered to the three trackers in turn, and an id that
    /// none of their switches lists passes through all of them without sending anything.
    /// </summary>
    public void HandleEvent(int eventId, object data)
    {

        TrackingButton(eventId, data);
        TrackingSession(eventId, data);
        TrackingOther(eventId, data);
    }

    /// <summary>
    /// Handles menu button ids with a fixed category code and label. It then always forwards the id
    /// to TrackingSettingButton and TrackingRateDialogButton, even when a case above has already
    /// matched and sent.
    /// </summary>
    private void TrackingButton(int eventID, object data)
    {
        string menu = string.Empty;
        switch (eventID)
        {
            case GameEvent.Game.Start_Game:
                break;
            case GameEvent.Button.More_Fun:
                menu = "morfu";
                _analyticManager.SendAnalyticsEvent(menu, "launch");
                break;
            case GameEvent.Button.Android_Back:
                break;
            case GameEvent.Button.Play_Hearts:
                break;


            case GameEvent.Button.Play_Again:
                menu = "mrdr";
                _analyticManager.SendAnalyticsEvent(menu, "play again");
                break;
            case GameEvent.Button.Match_Result_Back_Menu:
                menu = "mrdr";
                _analyticManager.SendAnalyticsEvent(menu, "back to main menu");
                break;


            case GameEvent.Button.Incentivised_Watch_Ads:
                menu = "iadr";
                _analyticManager.SendAnalyticsEvent(menu, "watch ad");
                break;
            case GameEvent.Button.Incentivised_Not_Now:
                menu = "iadr";
                _analyticManager.SendAnalyticsEvent(menu, "not now");
                break;


            case GameEvent.Button.ToolTipBidding:
                menu = "witts";
                _analyticManager.SendAnalyticsEvent(menu, "bidding dialog");
                break;
            case GameEvent.Button.ToolTipTrumpSelection:
                menu = "witts";
                _analyticManager.SendAnalyticsEvent(menu, "trump selection dialog");
                break;
            case GameEvent.Button.ToolTipDiscardCard:
                menu = "witts";
                _analyticManager.SendAnalyticsEvent(menu, "discard card dialog");
                break;


            case GameEvent.Button.Toggle_Ad:
                menu = "lti";
                // The Toggle_Ad payload must be a boxed bool, because any other type or null makes
                // this unboxing cast throw. For example, true is sent as "toggled on".
                bool interstitialEnabler = (bool)data;
                string interstitialToggleText = (interstitialEnabler) ? "toggled on" : "toggled off";
                _analyticManager.SendAnalyticsEvent(menu, interstitialToggleText);
                break;
        }

        TrackingSettingButton(eventID, data);
        TrackingRateDialogButton(eventID, data);
    }

    /// <summary>
    /// Maps the three rate-dialog button ids to a label and sends it under the fixed rate category
    /// with four empty extra fields. For any other id, content stays empty and nothing is sent.
    /// </summary>
    private void TrackingRateDialogButton(int eventID, object data)
    {
        string rateMenu = "rmdr";
        string content = string.Empty;
        switch (eventID)
        {
            case GameEvent.Button.Rate_Dialog_Later:
                content = "later";
                break;
            case GameEvent.Button.Rate_Dialog_No_Thank:
                content = "no thanks";
                break;
            case GameEvent.Button.Rate_Dialog_Rate_Me:
                content = "rate game";
                break;
        }
        if (!string.IsNullOrEmpty(content))
        {
            _analyticManager.SendAnalyticsEvent(rateMenu, content, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Joins the collected rule names with commas, so the names a and b would give "a,b". It
    /// returns the literal text "null" when the list holds none.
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
    /// Maps settings-screen button ids to a content label under the "si" category. Most cases only
    /// pick the label and leave the sending to the shared block at the end, which reads new and old
    /// values from the payload. The win-condition and tooltip cases send their own event instead.
    /// </summary>
    private void TrackingSettingButton(int eventID, object data)
    {
        string si = "si";
        string content = string.Empty;
        string ruleContent = "null";
        switch (eventID)
        {
            case GameEvent.Button.Setting_Game_Difficulty:
                content = "difficulty_setting";
                break;
            case GameEvent.Button.Setting_Game_Speed:
                content = "game_speed";
                break;
            case GameEvent.Button.Setting_Game_Type:
                content = "game_type_setting";
                break;
            case GameEvent.Button.Setting_Music_Toggle:
                content = "music_toggle";
                break;
            case GameEvent.Button.Setting_Restore_Purchase:
                content = "restore_purchases";
                break;
            case GameEvent.Button.Setting_Sound_Toggle:
                content = "sound_toggle";
                break;
            case GameEvent.Button.Setting_Win_Condition:
                ruleContent = GetGameRuleString();
                content = "win_condition_setting";
                // Win-condition payloads carry EndOfGameConfig objects under "newValue" and
                // "oldValue". These are turned into text such as "10 Rounds" before sending.
                Dictionary<string, object> winConditionInfo = (Dictionary<string, object>)data;
                string newValue = GetWinConditionContent((EndOfGameConfig)winConditionInfo["newValue"]);
                string oldValue = GetWinConditionContent((EndOfGameConfig)winConditionInfo["oldValue"]);
                _analyticManager.SendAnalyticsEvent(si, content, ruleContent, string.Empty, newValue, oldValue);
                // Clearing content stops the shared block below from sending a second event. It
                // also stops that block from casting this Dictionary<string, object> payload to
                // Dictionary<string, string>, a cast that would throw.
                content = string.Empty;
                break;
            case GameEvent.Button.Setting_Game_Type_Loner:
                content = "game_rule_setting";
                break;
            case GameEvent.Button.Setting_Game_Type_Stick_Dealer:
                content = "game_rule_setting";
                break;
            case GameEvent.Button.Setting_Game_Type_Benny:
                content = "game_rule_setting";
                break;
            case GameEvent.Button.TermOfService:
                content = "terms_of_service";
                break;
            case GameEvent.Button.CardRankings:
                content = "card_rankings";
                break;
            case GameEvent.Button.HowToPlay:
                content = "how_to_play";
                break;
            case GameEvent.Button.PrivacyPolicy:
                content = "privacy_policy";
                break;
            case GameEvent.Button.Support:
                content = "support";
                break;
            case GameEvent.Button.Tooltip:
                // Tooltips switch to the "witts" category and return early, so the shared block
                // never sees this payload, which is the tooltip text itself.
                si = "witts";
                content = data as string;
                _analyticManager.SendAnalyticsEvent(si, content);
                return;
        }

        // For the remaining cases the payload must be null or a Dictionary<string, string> with
        // both "newValue" and "oldValue" keys. A null payload sends empty values, while a missing
        // key or any other payload type throws.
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
            case GameEvent.Session.New_Session:
                break;
        }
    }

    private void TrackingOther(int eventId, object data)
    {
        switch (eventId)
        {
            case GameEvent.Game.Open_Reward_Dialog:

                break;
            case GameEvent.Button.Play_Again:

                break;
            case GameEvent.Game.Quit_Game:
                break;

            case GameEvent.Misc.Pressed_Checkpoint:
                // The checkpoint payload is sent as text through ToString, so it must not be null.
                _analyticManager.SendAnalyticsEvent("cst", data.ToString());
                Debug.Log("TrackingOther -- cst");
                break;
        }
    }

    /// <summary>
    /// Builds a short label from the end-of-game limit and its unit, using the singular for 0 or 1
    /// and the plural otherwise. For example, Point with 1 gives "1 Point" and Round with 5 gives
    /// "5 Rounds". Any other win condition leaves the unit empty, so 5 gives "5 " with a trailing
    /// space.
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
