/*
 * Shows and changes the stored game speed, built the same way as the difficulty setting. Awake
 * lights the image matching the GameSpeed value, and the cycle button or any of the three toggle
 * callbacks store a new speed through UpdateGameSpeed, which tracks and saves but does not touch
 * the images.
 */
using UnityEngine;
using LanvaTia.App.Core.Event;
using Zenject;
using System.Collections.Generic;

namespace LanvaTia.Contexts.MainMenuScene.SettingLayer
{
  public class SettingGameSpeedToggle : MonoBehaviour
  {
    [SerializeField]
    private UnityEngine.UI.ToggleGroup _groupToggle;

    [Inject]
    private LanvaTia.App.Core.Data.GameData _gameData;
    private GameSettingData _gameSetting;
    
    [Inject]
    private GameEventManager _eventManager;

    [SerializeField]
    private GameObject[] imgSpeeds;
    
    /// <summary>
    /// Suppresses tracking while Awake sets the initial display.
    /// </summary>
    private bool _bFistOpen = true;

    private void Awake() {
      _bFistOpen = true;
      _gameSetting = _gameData.GetGlobalData<GameSettingData>();
      
      ActiveIndex((int)_gameSetting.gameSpeed);
      _bFistOpen = false;
    }

    public void OnButtonPressed() {
      if (imgSpeeds == null) {
        return;
      }
      
      // Cycles forward and wraps: with three images, speed 2 becomes 0.
      var activeIndex = ((int) _gameSetting.gameSpeed + 1) % imgSpeeds.Length;
      UpdateGameSpeed(activeIndex);
      ActiveIndex(activeIndex);
    }
    
    public void OnToggleGameSpeed_Normal(bool isOn) {
      if (isOn) {
        UpdateGameSpeed(0);
      }
    }
    
    public void OnToggleGameSpeed_Fast(bool isOn) {
      if (isOn) {
        UpdateGameSpeed(1);
      }
    }
    
    public void OnToggleGameSpeed_SuperFast(bool isOn) {
      if (isOn) {
        UpdateGameSpeed(2);
      }
    }
    
    /// <summary>
    /// Reads the old speed for tracking before assigning the new one, so this order has to stay.
    /// </summary>
    private void UpdateGameSpeed(int gameSpeed) {
      // Track GameSpeed changed
      if (!_bFistOpen) {
        // Track click on Toggle
        _eventManager.Track(GameEvent.Button.Setting_Game_Speed, new Dictionary<string, string>() {
          {"oldValue", _gameSetting.gameSpeed.ToString()}, {"newValue", ((GameSpeed) gameSpeed).ToString()}
        });
      }

      _gameSetting.gameSpeed = (GameSpeed)gameSpeed;
      _gameData.SaveGlobalData();
    }
    
    /// <summary>
    /// Activates the image at index and deactivates every other one.
    /// </summary>
    private void ActiveIndex(int index) {
      if (imgSpeeds == null) {
        return;
      }
      if (index < 0 || index > imgSpeeds.Length) {
        return;
      }

      for (var i = 0; i < imgSpeeds.Length; i++) {
        if (i != index) {
          imgSpeeds[i].SetActive(false);
        } else {
          imgSpeeds[i].SetActive(true);
        }
      }
    }
  }
}
