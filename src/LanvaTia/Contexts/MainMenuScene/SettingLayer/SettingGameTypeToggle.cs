/*
 * Lets the player switch between the two game types, stored as the strings BidWhist and Classic.
 * Awake maps the saved type to an index (BidWhist is 0, anything else 1), builds the mode names
 * and localized descriptions in that order, and sets the indicator and labels. The cycle button
 * advances the index and refreshes everything. The toggle callbacks only store the type, leaving
 * the index, indicator and labels as they were.
 */
using UnityEngine;
using TMPro;
using LanvaTia.App.Core.Data.V1;
using LanvaTia.TrickBasedCardGame;
using Zenject;
using System.Collections.Generic;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Localization;

namespace LanvaTia.Contexts.MainMenuScene.SettingLayer
{
  public class SettingGameTypeToggle : MonoBehaviour
  {
    [Inject]
    private LanvaTia.App.Core.Data.GameData _gameData;
    private GameSettingData _gameSetting;
    
    [Inject]
    private LocalizationManager _localization;
    [Inject]
    private GameEventManager _eventManager;

    [Tooltip("Kept for future revert if needed")]
    [SerializeField]
    private UnityEngine.UI.ToggleGroup _groupToggle;

    [SerializeField]
    private IndicatorGroup indicator;
    
    [SerializeField]
    private TextMeshProUGUI lbGameModeText;

    [SerializeField]
    private TextMeshProUGUI lbGameDescriptionText;

    /// <summary>
    /// Both lists are indexed by activeIndex, so their order must stay BidWhist then Classic to
    /// match UpdateGameMode(int).
    /// </summary>
    private List<string> listGameModeTexts;
    private List<string> listGameDescTexts;

    private int activeIndex;
    /// <summary>
    /// Tracking is skipped while this is true, which is only during Awake.
    /// </summary>
    private bool _bFirstOpen = true;

    private void Awake() {
      _bFirstOpen = true;

      _gameSetting = _gameData.GetGlobalData<GameSettingData>();
      activeIndex = _gameSetting.gameType == "BidWhist" ? 0 : 1;
      
      PrepareGameModeTexts();
      
      PrepareIndicator();
      RefreshGameModeText(activeIndex);
      
      _bFirstOpen = false;
    }

    private void PrepareGameModeTexts() {
      listGameModeTexts = new List<string> {
        "Bid Whist",
        "Classic Whist"
      };

      listGameDescTexts = new List<string> {
        _localization.GetString(StringKey.descriptionBid),
        _localization.GetString(StringKey.descriptionClassic)
      };
    }
    
    private void PrepareIndicator() {
      indicator.Setup(listGameModeTexts.Count);
      indicator.SetActiveIndex(activeIndex);
    }

    public void OnButtonPressed() {
      if (listGameModeTexts == null) {
        return;
      }
      
      // With two modes this alternates between 0 and 1.
      activeIndex = (activeIndex + 1) % listGameModeTexts.Count;
      UpdateGameMode(activeIndex);
      indicator.SetActiveIndex(activeIndex);
      RefreshGameModeText(activeIndex);
    }

    private void RefreshGameModeText(int configIndex) {
      lbGameModeText.text = listGameModeTexts[configIndex];
      lbGameDescriptionText.text = listGameDescTexts[configIndex];
    }

    public void OnToggleBidWhist(bool isOn) {
      if (isOn) {
        UpdateGameMode("BidWhist");
      }
    }
    
    public void OnToggleClassicWhist(bool isOn) {
      if (isOn) {
        UpdateGameMode("Classic");
      }
    }
    
    private void UpdateGameMode(int index) {
      
      // Index 0 is BidWhist and any other index is Classic, mirroring the mapping in Awake.
      var gameType = index == 0 ? "BidWhist" : "Classic";
      UpdateGameMode(gameType);
    }

    /// <summary>
    /// The old type is read for tracking before it is replaced, then the settings are saved.
    /// </summary>
    private void UpdateGameMode(string gameType) {
      // Track GameType changed
      if (!_bFirstOpen) {
        // Track click on Toggle
        _eventManager.Track(GameEvent.Button.Setting_Game_Type, new Dictionary<string, string>() {
          {"oldValue", _gameSetting.gameType}, {"newValue", gameType}
        });
      }

      _gameSetting.gameType = gameType;
      _gameData.SaveGlobalData();
    }
  }
}
