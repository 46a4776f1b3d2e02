/*
 * Displays and cycles the end-of-game rule, stored as an index into CardGameData.endOfGameConfigs.
 * Awake builds one label per config, sizes the indicator to the config count and shows the saved
 * index. The cycle button and the three fixed-index toggle callbacks all pass through
 * UpdateGameWinCondition, which refetches the config list, tracks the old and new config objects,
 * stores the index and saves. Only the button also moves the indicator and label.
 */
using System.Collections.Generic;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Data.V1;
using LanvaTia.TrickBasedCardGame;
using TMPro;
using UnityEngine;
using Zenject;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Localization;

namespace LanvaTia.Contexts.MainMenuScene.SettingLayer
{
  public class SettingGameWinConditionToggle : MonoBehaviour
  {
    [SerializeField]
    private List<TextMeshProUGUI> _conditionLabels = default;

    [Inject]
    private LanvaTia.App.Core.Data.GameData _gameData;
    private GameSettingData _gameSetting;
    private CardGameData _cardGameData;
    
    [Inject]
    private GameEventManager _eventManager;
    [Inject]
    private LocalizationManager _localization;
    
    [SerializeField]
    private UnityEngine.UI.ToggleGroup _groupToggle;

    private List<EndOfGameConfig> _endOfGameConfigs;
    
    [SerializeField]
    private IndicatorGroup indicator;
    
    [SerializeField]
    private TextMeshProUGUI lbConditionText;

    private bool _bFistOpen = true;

    private List<string> listConditionText;
    
    /// <summary>
    /// Builds three Point configs won at GreaterOrEqual values 5, 10 and 15, from 5 * (i + 1) for i
    /// = 0 to 2.
    /// </summary>
    private List<EndOfGameConfig> CreateFakeEndGameConfig() {
      var endOfGameConfigs = new List<EndOfGameConfig> ();
      for (var i = 0; i < 3;  i++) {
        var endOfGameConfig = new EndOfGameConfig ();
        endOfGameConfig.compareCondition = EndOfGameConfig.CompareCondition.GreaterOrEqual;
        endOfGameConfig.winCondition = EndOfGameConfig.WinCondition.Point;
        endOfGameConfig.value = 5 * (i + 1);
        endOfGameConfigs.Add(endOfGameConfig);
      }

      return endOfGameConfigs;
    }

    private void Awake() {
      _bFistOpen = true;
      
      _gameSetting = _gameData.GetGlobalData<GameSettingData>();
      _cardGameData = _gameData.GetGlobalData<CardGameData>();
      _endOfGameConfigs = _cardGameData.endOfGameConfigs;

      listConditionText = new List<string>();

      // The indicator count and listConditionText both follow the config list, so an index valid
      // for one is valid for the other.
      indicator.Setup(_endOfGameConfigs.Count);
      for (var i = 0; i < _endOfGameConfigs.Count; i++) {
        listConditionText.Add(GetWinConditionContent(_endOfGameConfigs[i]));  
      }
      
      // The stored index must lie within the config list, or the label lookup throws an
      // out-of-range exception.
      indicator.SetActiveIndex(_gameSetting.endOfGameConfigIndex);
      RefreshConditionText( _gameSetting.endOfGameConfigIndex );

      _bFistOpen = false;
    }

    public void OnButtonPressed() {
      if (_endOfGameConfigs == null) {
        return;
      }
      
      // Wraps around the config count: with three configs, index 2 becomes 0.
      var configIndex = (_gameSetting.endOfGameConfigIndex + 1) % _endOfGameConfigs.Count;
      UpdateGameWinCondition(configIndex);
      indicator.SetActiveIndex(configIndex);
      RefreshConditionText(configIndex);
    }

    private void RefreshConditionText(int configIndex) {
      lbConditionText.text = listConditionText[configIndex];
    }
    
    public void OnToggleWinScore_5(bool isOn) {
      if (isOn) {
        UpdateGameWinCondition(0);
      }
    }

    public void OnToggleWinScore_10(bool isOn) {
      if (isOn) {
        UpdateGameWinCondition(1);
      }
    }

    public void OnToggleWinScore_15(bool isOn) {
      if (isOn) {
        UpdateGameWinCondition(2);
      }
    }

    private void UpdateGameWinCondition(int configIndex) {
      // Refetches the list so the tracked entries come from the current CardGameData.
      _cardGameData = _gameData.GetGlobalData<CardGameData>();
      _endOfGameConfigs = _cardGameData.endOfGameConfigs;
      // Track endOfGameConfigIndex changed
      if (!_bFistOpen) {
        // Track click on Toggle
        _eventManager.Track(GameEvent.Button.Setting_Win_Condition, new Dictionary<string, object>() {
          {"oldValue", _endOfGameConfigs[_gameSetting.endOfGameConfigIndex]}, {"newValue", _endOfGameConfigs[configIndex]}
        });
      }
      
      _gameSetting.endOfGameConfigIndex = configIndex;
      _gameData.SaveGlobalData();
    }

    /// <summary>
    /// Only Range configs get real text: minValue 3 and maxValue 7 give "3 / +7", then a newline
    /// and the localized points-per-hand string. Every other compare condition shows "Error".
    /// </summary>
    private string GetWinConditionContent(EndOfGameConfig config) {
      var value = config.value;

      var content = "Error";
      if (config.compareCondition == EndOfGameConfig.CompareCondition.Range) {
        content = string.Format("{0} / +{1}\n {2}", config.minValue, config.maxValue, _localization.GetString(StringKey.pointPerHand));
      }

      return content;
    }
  }
}
