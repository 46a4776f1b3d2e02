/*
 * Drives the settings panel. It picks the restore-purchase layout for the platform and animates
 * opening and closing through an optional ScoreboardShowMotion, turning scrolling off while an
 * animation runs. Closing reports DISMISS_LAYER to the PlayMaker FSM whether or not a motion is
 * set. The button handlers restore purchases, open support, open the policy links, present the
 * ranking view for the saved game type and flip that type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Data.V1;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.Contexts.MainMenuScene.CardRankingLayer;
using LanvaTia.ThirdParty.UserVoice;
using Zenject;

namespace LanvaTia.Contexts.MainMenuScene.SettingLayer
{
  public class SettingLayer : MonoBehaviour
  {
    [Inject]
    private PurchaseManager _purchaser;

    [Inject]
    private LanvaTia.App.Core.Data.GameData _gameData;

    [Inject]
    private UIScreenManager uiManager;
    
    private GameSettingData _gameSetting;

    [SerializeField]
    protected ScoreboardShowMotion _motion;

    [SerializeField]
    private GameObject _layoutAndroid;
    
    [SerializeField]
    private GameObject _layoutIOS;

    [SerializeField]
    private UnityEngine.UI.Scrollbar _scrollBar;

    [SerializeField]
    private UnityEngine.UI.ScrollRect _scrollRect;
    
    [SerializeField]
    private PlayMakerFSM fsm;

    [SerializeField]
    private ClassicRankingView classicCardRankingView;

    [SerializeField]
    private BidWhistRankingView bidWhistCardRankingView;

    private void Awake() {
      _gameSetting = _gameData.GetGlobalData<GameSettingData>();
    }

    /// <summary>
    /// Puts the scrollbar at 1, the end of its 0 to 1 range, each time the panel starts.
    /// </summary>
    void Start() {
      if (_scrollBar) {
        _scrollBar.value = 1;
      }
      
      AdaptButtonLayoutByPlatform();
      }

    #region For Restore Purchase button
    /// <summary>
    /// Only iPhone players get the iOS layout; every other platform, the editor included, gets the
    /// Android one.
    /// </summary>
    private void AdaptButtonLayoutByPlatform() {
      var platform = Application.platform;
      
      if (platform == RuntimePlatform.IPhonePlayer) {
        _layoutAndroid.SetActive(false);
        _layoutIOS.SetActive (true);
      } else {
        _layoutAndroid.SetActive(true);
        _layoutIOS.SetActive (false);
      }
    }

    #endregion

    /// <summary>
    /// Without a motion the panel just becomes active; with one, the coroutine plays the show
    /// animation.
    /// </summary>
    public virtual void Show () {
      if(_motion != null) {
        StartCoroutine(C_Show());
      } else {
        gameObject.SetActive(true);
      }
    }

    private IEnumerator C_Show() {
      if(_scrollBar != null) {
        _scrollBar.enabled = false;
      }

      if(_scrollRect != null) {
        _scrollRect.enabled = false;
      }
      
      // Waits for the animation to finish before scrolling is turned back on.
      yield return _motion.Show();
      
      if(_scrollBar != null) {
        _scrollBar.enabled = true;
      }

      if(_scrollRect != null) {
        _scrollRect.enabled = true;
      }
    }

    /// <summary>
    /// Both branches end in DISMISS_LAYER; with a motion it is sent only after the animation
    /// completes.
    /// </summary>
    public void Dismiss () {
      if(_motion != null) {
        StartCoroutine(CO_Dismiss());
      } else {
        gameObject.SetActive(false);
        fsm.SendEvent("DISMISS_LAYER");
      }
    }
    
    private IEnumerator CO_Dismiss() {
      if(_scrollBar != null) {
        _scrollBar.enabled = false;
      }

      if(_scrollRect != null) {
        _scrollRect.enabled = false;
      }

      // Scrolling stays disabled after the dismiss; C_Show turns it back on at the next show.
      yield return _motion.Dismiss();
      fsm.SendEvent("DISMISS_LAYER");
    }

    public void OnRestorePurchase() {
      _purchaser.RestoreProduct();
    }

    public void OnSupport() {
      // Initialize runs on every press, before the view is shown.
      UserVoice.Instance.Initialize ();
      UserVoice.Instance.ShowUserVoice ();
    }
    
    /// <summary>
    /// Does nothing when the settings or the URL is missing or empty.
    /// </summary>
    public void OnPrivacyPolicyClicked() {
      if (_gameSetting == null) {
        return;
      }
      
      if (string.IsNullOrEmpty(_gameSetting.urlPrivacyPolicy)) {
        return;
      }
      
      Application.OpenURL(_gameSetting.urlPrivacyPolicy);
    }

    /// <summary>
    /// Same guards as the privacy policy link.
    /// </summary>
    public void OnTermOfServiceClicked() {
      if (_gameSetting == null) {
        return;
      }
      
      if (string.IsNullOrEmpty(_gameSetting.urlTermsOfService)) {
        return;
      }
      
      Application.OpenURL(_gameSetting.urlTermsOfService);
    }

    public void OnTutorialClicked() {
    }

    public void ShowCardRankingLayer() {
      // Exactly "Classic" picks the classic view; any other value, BidWhist included, picks the
      // bid whist view.
      if (_gameSetting.gameType == "Classic") {
        uiManager.PresentWindow(classicCardRankingView);
      } else {
        uiManager.PresentWindow(bidWhistCardRankingView);
      }
    }

    /// <summary>
    /// Flips between the two types, and any value other than "Classic" becomes "Classic". The
    /// change is saved right away.
    /// </summary>
    public void OnGameModeClick() {
      if (_gameSetting.gameType == "Classic") {
        _gameSetting.gameType = "BidWhist";
      } else {
        _gameSetting.gameType = "Classic";
      }
      ShowGameMode();
      _gameData.SaveGlobalData();
    }

    private void ShowGameMode() {
      // This function was intent to handle the display the game mode update on the UI
      // However, this is not requirement in the current design
    }
  }
}
