// Stand-in for the maker's DarkMatter SDK core: DarkMatter (user id, analytics that write each event to the log),
// DarkMatterErrorService, LogService (writes to the log) and the ad system interfaces of its ads module.
using System;
using UnityEngine;

namespace Jalnodor.Libraries.DarkMatter
{
    public partial class DarkMatter
    {
        private static readonly DarkMatter s_Instance = new DarkMatter();

        public static DarkMatter Instance { get { return s_Instance; } }

        public string userID { get; private set; }

        public IAnalyticsTracker analytics { get; private set; }

        public void PreInitialize()
        {
            analytics = new LogAnalytics();
        }

        /// <summary>The user id is made on the first start and kept in PlayerPrefs.</summary>
        public void Initialize()
        {
            if (!PlayerPrefs.HasKey("darkmatter_user_id"))
            {
                PlayerPrefs.SetString("darkmatter_user_id", Guid.NewGuid().ToString("N"));
                PlayerPrefs.Save();
            }
            userID = PlayerPrefs.GetString("darkmatter_user_id");
            Debug.Log("[DarkMatter] initialized, user " + userID);
        }

        private sealed class LogAnalytics : IAnalyticsTracker
        {
            public void SendAnalyticsEvent(string name, string st1, string st2, string st3, string value, string[] customParams)
            {
                Debug.Log("[DarkMatter analytics] " + name + " " + st1 + "/" + st2 + "/" + st3 + " = " + value
                    + (customParams != null ? " " + string.Join(",", customParams) : string.Empty));
            }
        }
    }

    public partial class DarkMatterErrorService
    {
        private static readonly DarkMatterErrorService s_Instance = new DarkMatterErrorService();

        public static DarkMatterErrorService Instance { get { return s_Instance; } }

        public string error(Exception exception)
        {
            Debug.Log("[DarkMatter] error: " + exception.Message);
            return exception.Message;
        }
    }

    public static partial class LogService
    {
        public static void LogVerbose(string message) { Debug.Log(message); }

        public static void LogError(string message) { Debug.LogError(message); }
    }

    public partial interface IAnalyticsTracker
    {
        void SendAnalyticsEvent(string name, string st1, string st2, string st3, string value, string[] customParams);
    }

    public partial interface IAdSystemPlugin
    {
        void showInterstitial(string placement);
        void showRewardedVideo(string placement);
    }

    public partial interface IAdSystemListener
    {
        void onAdLoading(string placement);
        void onAdReady(string placement);
        void onAdShown(string placement);
        void onAdDismissed(string placement);
        void onAdError(string placement, string errorReason);
        void onAdRewarded(string placement, string rewardLabel, int rewardAmount);
    }
}
