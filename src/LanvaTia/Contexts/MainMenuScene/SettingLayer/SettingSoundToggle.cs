/*
 * Shows and toggles the music and sound switches on the settings screen. Awake copies the saved
 * flags into haveMusic and haveSound and draws the labels. Each toggle flips its copy and redraws,
 * then OnMusic or OnSound tracks the change, saves the setting and applies it to the AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Sound;
using Zenject;
using System.Collections.Generic;

namespace LanvaTia.Contexts.MainMenuScene.SettingLayer
{
  public class SettingSoundToggle : MonoBehaviour
  {
    [Inject]
    private LanvaTia.App.Core.Data.GameData _gameData;
    
    [Inject]
    private AudioManager _audioManager;
    
    [Inject]
    private GameEventManager _eventManager;

    private GameSettingData _gameSetting;

    #region Toggle Data
    /// <summary>
    /// Each label array holds the on label at 0 and the off label at 1; spritesButtonOnOff uses the
    /// same order for the button background.
    /// </summary>
    [Header ("On/Off labels")]
    [SerializeField]
    private GameObject[] lbMusics;

    [SerializeField]
    private GameObject[] lbSounds;
    
    [Header ("On/Off button background")]
    [SerializeField]
    private Image imgSoundButton;
    [SerializeField]
    private Image imgMusicButton;
    [SerializeField]
    private Sprite[] spritesButtonOnOff;

    /// <summary>
    /// Local copies of the saved flags, so the visuals can be redrawn before the setting is
    /// written.
    /// </summary>
    private bool haveSound;
    private bool haveMusic;
    #endregion

    /// <summary>
    /// Tracking is suppressed while this is true, which is only during Awake.
    /// </summary>
    private bool _bFistOpen = true;

    private void Awake () {
      _bFistOpen = true;
      
      _gameSetting = _gameData.GetGlobalData<GameSettingData>();

      haveSound = _gameSetting.soundEnable;
      UpdateSoundLabel();

      haveMusic = _gameSetting.musicEnable;
      UpdateMusicLabel();

      _bFistOpen = false;
    }

    #region OnMusic
    public void ToggleMusic () {
      haveMusic = !haveMusic;
      UpdateMusicLabel();
      OnMusic (haveMusic);
    }

    private void UpdateMusicLabel () {
      // A null label array skips the whole redraw, including the sprite.
      if(lbMusics == null) {
        return;
      }
      
      if (haveMusic) {
        lbMusics[0].SetActive(true);
        lbMusics[1].SetActive(false);
        imgMusicButton.sprite = spritesButtonOnOff[0];
      } else {
        lbMusics[1].SetActive(true);
        lbMusics[0].SetActive(false);
        imgMusicButton.sprite = spritesButtonOnOff[1];
      }
    }

    /// <summary>
    /// Tracks the old flag from the settings before replacing it, saves, then passes the stored
    /// value to the audio manager.
    /// </summary>
    private void OnMusic (bool value) {
      // Track Music changed
      if (!_bFistOpen) {
        // Track click on Toggle
        _eventManager.Track(GameEvent.Button.Setting_Music_Toggle, new Dictionary<string, string>() {
          {"oldValue", _gameSetting.musicEnable.ToString()}, {"newValue", value.ToString()}
        });
      }

      _gameSetting.musicEnable = value;
      _gameData.SaveGlobalData();
      _audioManager.SetMusicEnable(_gameSetting.musicEnable);
    }
    #endregion

    #region OnSound
    public void ToggleSound () {
      haveSound = !haveSound;
      UpdateSoundLabel();
      OnSound (haveSound);
    }

    private void UpdateSoundLabel () {
      if(lbSounds == null) {
        return;
      }
      
      if (haveSound) {
        lbSounds[0].SetActive(true);
        lbSounds[1].SetActive(false);
        imgSoundButton.sprite = spritesButtonOnOff[0];
      } else {
        lbSounds[1].SetActive(true);
        lbSounds[0].SetActive(false);
        imgSoundButton.sprite = spritesButtonOnOff[1];
      }
    }

    /// <summary>
    /// Same order as OnMusic: track, save, then apply to the audio manager.
    /// </summary>
    private void OnSound (bool value) {
      // Track sound changed
      if (!_bFistOpen) {
        // Track click on Toggle
        _eventManager.Track(GameEvent.Button.Setting_Sound_Toggle, new Dictionary<string, string>() {
          {"oldValue", _gameSetting.soundEnable.ToString()}, {"newValue", value.ToString()}
        });
      }

      _gameSetting.soundEnable = value;
      _gameData.SaveGlobalData();
      _audioManager.SetSoundEnable(_gameSetting.soundEnable);
    }
    #endregion
  }
}
