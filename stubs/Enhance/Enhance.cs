// Stand-in for the Enhance ads mediation SDK (global class Enhance): it never has an ad ready, so nothing is shown;
// each request to show an ad or to configure it is written to the log.
using System;
using UnityEngine;

public static partial class Enhance
{
    public static bool IsInterstitialReady(string placement = "default")
    {
        return false;
    }

    public static void ShowInterstitialAd(string placement = "default")
    {
        Debug.Log("[Enhance] show interstitial (" + placement + "): no ad ready, nothing shown");
    }

    public static bool IsRewardedAdReady(string placement = "NEUTRAL")
    {
        return false;
    }

    /// <summary>No ad is ever ready: onRewardUnavailable (if given) is called at once.</summary>
    public static void ShowRewardedAd(Action onRewardGranted = null, Action onRewardDeclined = null,
        Action onRewardUnavailable = null, string placement = "NEUTRAL")
    {
        Debug.Log("[Enhance] show rewarded ad (" + placement + "): no ad ready, nothing shown");
        if (onRewardUnavailable != null) onRewardUnavailable();
    }

    public static partial class Settings
    {
        public static void SetSdkConfiguration(string sdk, string key, string value)
        {
            Debug.Log("[Enhance] SDK configuration " + sdk + ": " + key + " = " + value);
        }
    }
}
