/*
 * Base scoreboard window. InitLayer copies per-player view data, fills the header labels and the
 * per-round scroll view, passes rule text to the SetGameRule hook, and shows the box through the
 * motion if one is set. Dismiss plays the motion out or hides the object, then sends an FSM event,
 * removes the window and invokes onDismiss. A flag keeps dismissal from running twice until the
 * layer is shown again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using LanvaTia.App.Core.Data;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.Widget;
using LanvaTia.App.Core.ScreenManagement;
using System;
using Zenject;

public class ScoreboardBaseLayer : MonoBehaviour
{
    [SerializeField]
    protected TextMeshProUGUI _lbTitle;

    [SerializeField]
    protected List<ScoreboardColumnItem> _listLabelPlayerName;

    [SerializeField]
    protected List<TextMeshProUGUI> _listLabelScores;

    [SerializeField]
    protected ScoreboardScrollView _scoreScrollView;

    [SerializeField]
    protected ScoreboardShowMotion _motion;

    [SerializeField]
    protected PlayMakerFSM fsm;

    /// <summary>
    /// Set by Dismiss and cleared by Show and InitLayer, so repeated dismiss calls between showings
    /// do nothing.
    /// </summary>
    protected bool _isDismiss = false;

    protected List<ScoreboardViewPlayerData> _listPlayerViewData;

    [SerializeField]
    protected UIWindow _window;

    public Action onDismiss;

    [Inject]
    private UIScreenManager m_UIScreenManager;

    [Inject]
    private GameData gameData;

    #region public methods

    public void Present()
    {
        m_UIScreenManager.PresentWindow(_window);
        // Present fills no data; the labels and rows come from InitLayer.
        fsm.SendEvent("SCOREBOARD_END_OF_ROUND_SHOW");
    }

    /// <summary>
    /// Shows just the box using the motion and ignoring all the data.
    /// </summary>
    public virtual void Show()
    {
        _isDismiss = false;
        if (_motion != null)
        {
            StartCoroutine(_motion.Show());
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public virtual void InitLayer(List<ScoreboardViewPlayerData> listPlayerViewData, string gameRule = "")
    {
        _isDismiss = false;
        // Null or empty data returns before anything is shown, leaving earlier labels and rows in
        // place.
        if (listPlayerViewData == null)
        {
            return;
        }
        if (listPlayerViewData.Count == 0)
        {
            return;
        }
        // Stores a copy, so later changes to the caller's list do not reach this layer.
        this._listPlayerViewData = new List<ScoreboardViewPlayerData>(listPlayerViewData);
        this.SetPlayerHeaders(listPlayerViewData);
        this.SetScoreboardScrollView(listPlayerViewData);
        this.SetGameRule(gameRule);
        if (_motion != null)
        {
            StartCoroutine(_motion.Show());
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public virtual void Cleanup()
    {
        _listPlayerViewData.Clear();
    }

    public virtual void Dismiss(bool needCleanup = false)
    {
        if (_isDismiss)
        {
            return;
        }
        _isDismiss = true;
        if (_motion != null)
        {
            StartCoroutine(CO_Dismiss());
        }
        else
        {
            gameObject.SetActive(false);
            PerformDismiss();
        }
        // Cleanup runs immediately, before an animated dismissal has finished.
        if (needCleanup)
        {
            Cleanup();
        }
    }

    IEnumerator CO_Dismiss()
    {
        // The window is removed and onDismiss fires only after the dismiss motion ends.
        yield return _motion.Dismiss();
        PerformDismiss();
    }

    void PerformDismiss()
    {
        // Order is FSM event first, then window removal, then the caller's callback.
        fsm.SendEvent("DISMISS_LAYER");
        _window.Remove();
        if (onDismiss != null)
        {
            onDismiss();
        }
    }

    public void SetTitle(string title)
    {
        _lbTitle.text = title;
    }

    /// <summary>
    /// Sets the names of all the players
    /// </summary>
    public virtual void SetPlayerHeaders(List<ScoreboardViewPlayerData> listPlayerViewData)
    {
        if (isSoloMode)
        {
            int playerIndex = 0;
            int playerCount = _listLabelPlayerName.Count;
            // Writes names and totals in list order, stopping when the labels run out.
            foreach (ScoreboardViewPlayerData item in listPlayerViewData)
            {
                if (playerIndex >= playerCount)
                {
                    break;
                }
                _listLabelPlayerName[playerIndex].Set(item.playerName, item.totalScore);
                ++playerIndex;
            }
        }
        else
        {
            // Puts players 0 and 2 in the first two name slots and players 1 and 3 in the next
            // two. This needs at least four entries and four labels.
            _listLabelPlayerName[0].SetName(listPlayerViewData[0].playerName);
            _listLabelPlayerName[1].SetName(listPlayerViewData[2].playerName);

            _listLabelPlayerName[2].SetName(listPlayerViewData[1].playerName);
            _listLabelPlayerName[3].SetName(listPlayerViewData[3].playerName);

            // Only two totals are shown, taken from entries 0 and 1.
            _listLabelScores[0].text = listPlayerViewData[0].totalScore.ToString();
            _listLabelScores[1].text = listPlayerViewData[1].totalScore.ToString();
        }
    }

    public void SetScoreboardScrollView(List<ScoreboardViewPlayerData> listPlayerViewData)
    {
        if (isSoloMode)
        {
            _scoreScrollView.InitWithScoreData(listPlayerViewData);
        }
        else
        {
            List<ScoreboardViewPlayerData> listPartnerPlayerViewData = new List<ScoreboardViewPlayerData>();
            // The scroll view gets only entries 0 and 1, so it shows two score columns.
            listPartnerPlayerViewData.Add(listPlayerViewData[0]);
            listPartnerPlayerViewData.Add(listPlayerViewData[1]);
            _scoreScrollView.InitWithScoreData(listPartnerPlayerViewData);
        }
    }

    public virtual void SetGameRule(string rule)
    {
    }

    #endregion

    bool isSoloMode
    {
        get
        {
            //handle solo or partner
            string gameType;
            // An active saved game's type takes precedence over the global setting.
            TrickBasedCardGameSaveData trickBasedGameData = gameData.GetProfileData<TrickBasedCardGameSaveData>();
            if (trickBasedGameData != null && trickBasedGameData.activeGame)
            {
                gameType = trickBasedGameData.gameType;
            }
            else
            {
                GameSettingData gameSettings = gameData.GetGlobalData<GameSettingData>();
                gameType = gameSettings.gameType;
            }
            return false;
        }
    }

}
