/*
 * Decides whether to show a rating prompt and records the user's answer in saved profile data.
 * Awake loads the profile counters and the global thresholds. IsShowDialog requires the not-rated
 * state, session and game counts at or above the configured minimums, and a last game place found
 * in the configured list. Each answer handler saves the profile, and OnRate also opens the store
 * URL.
 */
using UnityEngine;
using LanvaTia.App.Core.Data;
using Zenject;

public class RateMeController : MonoBehaviour
{
    [Inject]
    private GameData _gameData;

    private RateMeData _rateData;
    private RateMeConfig _rateConfig;

    private void Awake()
    {
        _rateData = _gameData.GetProfileData<RateMeData>();
        _rateConfig = _gameData.GetGlobalData<RateMeConfig>();
    }

    public bool IsShowDialog()
    {

        bool checkStateOk = _rateData.state == RateMeData.State.NotRateYet;
        bool checkTotalSessionOk = _rateData.totalSession >= _rateConfig.totalSession;
        bool checkPlayedOk = _rateData.totalGamePlayed >= _rateConfig.totalGamePlayed;

        // An empty lastGamePlace list leaves this false, so the dialog is never shown.
        bool checkPlaceOk = false;
        foreach (int place in _rateConfig.lastGamePlace)
        {
            if (_rateData.lastGamePlace == place)
            {
                checkPlaceOk = true;
                break;
            }
        }

        bool ok = checkStateOk
            && checkTotalSessionOk
            && checkPlayedOk
            && checkPlaceOk;

        return ok;
    }

    public void OnLater()
    {
        // Reset runs on the profile data before it is saved; the state stays whatever Reset leaves
        // it.
        _rateData.Reset();
        _gameData.SaveProfileData();
    }

    public void OnRate()
    {
        _rateData.state = RateMeData.State.HasRated;
        _gameData.SaveProfileData();

        Application.OpenURL(_rateConfig.storeUrl);
    }

    public void OnNoThanks()
    {
        _rateData.state = RateMeData.State.UserCancel;
        _gameData.SaveProfileData();
    }
}
