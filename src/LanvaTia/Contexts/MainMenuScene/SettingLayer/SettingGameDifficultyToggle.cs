/*
 * Shows and changes the stored game difficulty from the settings menu. Awake reads GameSettingData
 * and lights the image at the difficulty's integer value. The cycle button and the three toggle
 * callbacks write a new value through UpdateGameDifficult, which tracks the change and saves,
 * leaving image updates to the caller.
 */
using UnityEngine;
using static Hearts.AI.CardGameAI;
using Zenject;
using System.Collections.Generic;
using LanvaTia.App.Core.Event;

namespace LanvaTia.Contexts.MainMenuScene.SettingLayer
{
  public class SettingGameDifficultyToggle : MonoBehaviour
  {
    [SerializeField]
    private UnityEngine.UI.ToggleGroup _groupToggle;

    [Inject]
    private LanvaTia.App.Core.Data.GameData _gameData;
    private GameSettingData _gameSetting;
    
    [Inject]
    private GameEventManager _eventManager;

    [SerializeField]
    private GameObject[] imgLevels;
    
    /// <summary>
    /// True only inside Awake, so setup never sends a tracking event.
    /// </summary>
    private bool _bFistOpen = true;

    private void Awake() {
      _bFistOpen = true;
      _gameSetting = _gameData.GetGlobalData<GameSettingData>();
      
      ActiveIndex((int)_gameSetting.gameDifficult);
      _bFistOpen = false;
    }

    public void OnButtonPressed() {
      if (imgLevels == null) {
        return;
      }
      
      // Wraps around the image count: with three images, difficulty 2 becomes 0.
      var activeIndex = ((int) _gameSetting.gameDifficult + 1) % imgLevels.Length;
      UpdateGameDifficult(activeIndex);
      ActiveIndex(activeIndex);
    }
    
    public void OnToggleGameDifficulty_Easy(bool isOn) {
      if (isOn) {
        UpdateGameDifficult( 0);
      }
    }
    
    public void OnToggleGameDifficulty_Normal(bool isOn) {
      if (isOn) {
        UpdateGameDifficult(1);
      }
    }
    
    public void OnToggleGameDifficulty_Hard(bool isOn) {
      if (isOn) {
        UpdateGameDifficult(2);
      }
    }
    
    /// <summary>
    /// Sends the old value before overwriting it; the tracked values are the enum names.
    /// </summary>
    private void UpdateGameDifficult(int gameDifficult) {
      // Track GameDifficulty changed
      if (!_bFistOpen) {
        // Track click on Toggle
        _eventManager.Track(GameEvent.Button.Setting_Game_Difficulty, new Dictionary<string, string>() {
          {"oldValue", _gameSetting.gameDifficult.ToString()}, {"newValue", ((BaseDifficulty) gameDifficult).ToString()}
        });
      }

      _gameSetting.gameDifficult = (BaseDifficulty)gameDifficult;
      _gameData.SaveGlobalData();
    }
    
    /// <summary>
    /// Shows only the image at index and hides the others; negative indexes leave the images
    /// unchanged.
    /// </summary>
    private void ActiveIndex(int index) {
      if (imgLevels == null) {
        return;
      }
      if (index < 0 || index > imgLevels.Length) {
        return;
      }

      for (var i = 0; i < imgLevels.Length; i++) {
        if (i != index) {
          imgLevels[i].SetActive(false);
        } else {
          imgLevels[i].SetActive(true);
        }
      }
    }
  }
}
