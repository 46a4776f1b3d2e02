/*
 * Gives outside callers game-level actions: ending the saved game, recording whether the tutorial
 * was played, checking whether a session may start given ad state, and relaying tutorial start and
 * finish.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;
using LanvaTia.App.Core.Data;
using System;

public class GameController : MonoBehaviour {
    [Inject]
    private GameData _gameData;

    [Inject]
    AdvertisementManager _adManager;

    [SerializeField]
    private PlayMakerFSM _fsm;

    public Action onTutorialFinish;

    public void ClearGameData()
    {
        var activeGame = _gameData.GetProfileData<LanvaTia.TrickBasedCardGame.TrickBasedCardGameSaveData>();
        // With this flag false, GameView.StartOrResume starts a new game instead of resuming.
        activeGame.activeGame = false;
        _gameData.SaveProfileData();
    }

    public void SetPlayTutorial(bool value)
    {
        var playerRecord = _gameData.GetProfileData<PlayerRecordData>();
        playerRecord.isPlayTutorialBefore = value;
        _gameData.SaveProfileData();
    }

    public bool CheckAvailablePlaySession()
    {
        // The result is false only when ads are not removed, the play_game_rewarded placement has
        // passed its interval and a rewarded ad is ready; with ads removed it is always true.
        bool cond = !_adManager.IsRemovedAd() && _adManager.IsPlacementExceedInterval("play_game_rewarded") && _adManager.IsRewardedReady();
        return !cond;
    }

    public void CheckTutorial()
    {
        _fsm.SendEvent("CHECK_TUTORIAL");
    }

    public void TutorialFinish()
    {
        // The callback is optional, so a finish with no listener does nothing.
        if(onTutorialFinish != null)
        {
            onTutorialFinish();
        }
    }
}
