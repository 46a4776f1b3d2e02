/*
 * Debug console command that inspects and edits the saved ad registry and triggers test ads.
 * Execute treats args[0] as a subcommand name, matched case-sensitively, and runs at most one
 * branch; with no arguments it does nothing. Branches that change AdsRegistryData write it back
 * with SaveProfileData and then log the new state, so the console shows the result at once. The
 * three Log helpers each build one multi-line string and send it as a single Debug.Log entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Zenject;

public class AdCommand : LanvaTia.Console.DebugConsoleCommand
{

    [Inject]
    private AdvertisementManager _adManager;

    [Inject]
    private LanvaTia.App.Core.Data.GameData _gameData;

    public override void Execute(string[] args)
    {
        // Both registries are fetched before the subcommand is known, so even the ad-showing
        // branches load them; an unrecognised subcommand falls through every branch without any
        // message.
        if (args.Length > 0) {
            AdsRegistryConfig adsRegistryConfig = _gameData.GetGlobalData<AdsRegistryConfig>();
            AdsRegistryData adsRegistryData = _gameData.GetProfileData<AdsRegistryData>();
            if (args[0].Equals("info")) {
                LogAdsRegistryData(adsRegistryData);
                LogAdsRegistryConfig(adsRegistryConfig);
            } else if (args[0].Equals("reset")) {
                adsRegistryData.numSession = 0;
                adsRegistryData.activeTime = 0;
                adsRegistryData.inactiveTime = 0;
                // Clearing the dictionary drops every placement id, so later 'placement [id]
                // [value]' calls change nothing until the id is present in placementsCount again.
                adsRegistryData.placementsCount.Clear();
                _gameData.SaveProfileData();
                LogAdsRegistryData(adsRegistryData);
            } else if (args[0].Equals("placement")) {
                // Only exactly one or exactly three arguments are handled; 'placement x' or extra
                // trailing values do nothing.
                if (args.Length == 1) LogPlacementData(adsRegistryData);
                else if (args.Length == 3) {
                    string placement = args[1];
                    // int.Parse throws on text that is not an integer, so a bad count stops the
                    // command before anything changes.
                    int count = int.Parse(args[2]);
                    // An unknown id is not added: the count is written and saved only when the key
                    // already exists, though the list is logged either way.
                    if (adsRegistryData.placementsCount.ContainsKey(placement)) {
                        adsRegistryData.placementsCount[placement] = count;
                        _gameData.SaveProfileData();
                    }
                    LogPlacementData(adsRegistryData);
                }
            } else if (args[0].Equals("session")) {
                if (args.Length < 2)
                    return;
                int session = int.Parse(args[1]);
                // The session count is replaced outright, unlike the two time branches below,
                // which add to the stored value.
                adsRegistryData.numSession = session;
                _gameData.SaveProfileData();
                LogAdsRegistryData(adsRegistryData);
            } else if (args[0].Equals("inactivetime")) {
                if (args.Length < 2)
                    return;
                int inactiveTime = int.Parse(args[1]);
                // The argument is a delta, not a new value: with inactiveTime 300, 'inactivetime
                // -60' leaves 240.
                adsRegistryData.inactiveTime += inactiveTime;
                _gameData.SaveProfileData();
                LogAdsRegistryData(adsRegistryData);
            } else if (args[0].Equals("activetime")) {
                if (args.Length < 2)
                    return;
                int activeTime = int.Parse(args[1]);
                
                // Same delta rule as inactivetime, e.g. activeTime 120 with argument 45 becomes
                // 165.
                adsRegistryData.activeTime += activeTime;
                _gameData.SaveProfileData();
                LogAdsRegistryData(adsRegistryData);
            } else if (args[0].Equals("inter")) {
                // Shows the interstitial for the 'default' placement only when it is ready;
                // otherwise nothing happens and nothing is logged.
                if (Enhance.IsInterstitialReady("default")) {
                    Enhance.ShowInterstitialAd("default");
                }
            } else if (args[0].Equals("rewarded")) {
                // Readiness is checked for the 'NEUTRAL' placement, then ShowRewardedAd is called
                // with no placement argument.
                if (Enhance.IsRewardedAdReady("NEUTRAL")) {
                    Enhance.ShowRewardedAd();
                }
            } else if (args[0].Equals("enable") || args[0].Equals("disable")) {
                // One static flag on AdSystemAdapter serves both words: 'enable' sets it true and
                // 'disable' sets it false.
                Jalnodor.Libraries.DarkMatter.Ads.AdSystemAdapter.enabled = args[0].Equals("enable");
            }
        }
    }

    private void LogAdsRegistryData(AdsRegistryData adsRegistryData)
    {
        StringBuilder adLogInfo = new StringBuilder();
        adLogInfo.AppendLine("---- Ad Registry Data ----");
        adLogInfo.AppendLine("Num Session: " + adsRegistryData.numSession);
        adLogInfo.AppendLine("Active Time: " + adsRegistryData.activeTime);
        adLogInfo.AppendLine("Inactive Time: " + adsRegistryData.inactiveTime);
        adLogInfo.AppendLine("Placement Infos (Key: Value)");
        foreach (KeyValuePair<string, int> item in adsRegistryData.placementsCount)
        {
            // Placement lines end with the bare \n from the format string, while the surrounding
            // lines use AppendLine's platform newline.
            adLogInfo.AppendFormat("\t{0}: {1}\n", item.Key, item.Value);
        }
        Debug.Log(adLogInfo.ToString());
    }

    /// <summary>
    /// Logs the global config, which this command only reads: session thresholds, each network's
    /// enabled flag, and per-placement settings including reward id and quantity.
    /// </summary>
    private void LogAdsRegistryConfig(AdsRegistryConfig adsRegistryConfig)
    {
        StringBuilder adLogInfo = new StringBuilder();
        adLogInfo.AppendLine("---- Ad Registry Config (Manifest) ----");
        adLogInfo.AppendLine("Session Config: ");
        adLogInfo.AppendLine("\tPrevent Interstitial Interval: " + adsRegistryConfig.sessionConfig.preventIntersitialInterval);
        adLogInfo.AppendLine("\tInactive Time: " + adsRegistryConfig.sessionConfig.inactiveTime);
        adLogInfo.AppendLine("\tActive Time: " + adsRegistryConfig.sessionConfig.activeTime);
        adLogInfo.AppendLine("Enhance Networks (name - enable):");
        foreach(EnhanceNetworkConfig networkConfig in adsRegistryConfig.enhanceNetworks)
        {
            adLogInfo.AppendLine("\t" + networkConfig.network + " - " + networkConfig.enabled);
        }

        adLogInfo.AppendLine("Placement Configs:");
        foreach(KeyValuePair<string, AdPlacementConfig> placementConfig in adsRegistryConfig.placements)
        {
            adLogInfo.AppendLine("\t" + placementConfig.Key);
            adLogInfo.AppendLine("\t\tEnable: " + placementConfig.Value.enabled);
            adLogInfo.AppendLine("\t\tInterval: " + placementConfig.Value.interval);
            adLogInfo.AppendLine("\t\tReward Id: " + placementConfig.Value.rewardId);
            adLogInfo.AppendLine("\t\tReward Quantity: " + placementConfig.Value.rewardQuantity);
        }
        Debug.Log(adLogInfo.ToString());
    }

    /// <summary>
    /// Lists only placementsCount, for the 'placement' branch, which shows counts without the rest
    /// of the registry.
    /// </summary>
    private void LogPlacementData(AdsRegistryData adsRegistryData)
    {
        StringBuilder adLogInfo = new StringBuilder();
        adLogInfo.AppendLine("Placement Infos (Key: Value)");
        foreach (KeyValuePair<string, int> item in adsRegistryData.placementsCount)
        {
            adLogInfo.AppendLine("\t" + item.Key + ": " + item.Value);
        }
        Debug.Log(adLogInfo.ToString());
    }

    /// <summary>
    /// Help text for the console; it names each subcommand that Execute accepts.
    /// </summary>
    public override string HelpInfo()
    {
        return "ad . info: Show both manifest and user data\n"
                + "ad . reset: Reset user session\n"
                + "ad . placement: List current placements\n"
                + "ad . placement [id] [value]: Set placement [id] with [value] hit\n"
                + "ad . session [value]: Set user session to a specific value\n"
                + "ad . inactivetime [value]: Add [value] second to inactivetime (could be negative)\n"
                + "ad . activetime [value]: Add [value] second to activetime (could be negative)\n"
                + "ad . inter: Show interstitial ad\n"
                + "ad . rewarded: Show rewarded ad\n"
                + "ad . enable: Enable Ad system\n"
                + "ad . disable: Disable Ad system";
    }
}
