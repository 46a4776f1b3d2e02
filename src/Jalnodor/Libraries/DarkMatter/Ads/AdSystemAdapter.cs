/*
 * Gates ad requests and relays ad and analytics events between an ad plugin and the game.
 * PreInitialize makes the first adapter the shared instance and clears all static state.
 * Initialize then reads the adsystemadapter section of the Manifest for the on switch and the
 * disabled placements. The static show methods ask the instance whether a placement may play, then
 * either hand it to the static plugin or report the reason to the static listener. The plugin's
 * callbacks come back through the IAdSystemListener methods and go on to that same listener, and
 * because PreInitialize nulls the listener and plugin, callers must assign them after it.
 */
using UnityEngine;
using System.Collections.Generic;
using TinyJSON;

namespace Jalnodor.Libraries.DarkMatter.Ads
{

  [System.Serializable]
  public class AdSystemAdapter : IAdSystemListener
  {
    private const string TAG = "AdSystemAdapter";

    public AdSystemAdapter()
    {

    }
    
    /// <summary>
    /// Set only by the first adapter whose PreInitialize runs; later adapters leave it unchanged.
    /// The static show methods read it to reach canShowPlacement.
    /// </summary>
    private static AdSystemAdapter _instance = null;

    public static AdSystemAdapter Instance
    {
      get { return _instance; }
    }
    
    #region IAdSystemListener interface
    /// <summary>
    /// Receives every forwarded ad callback and the error reported when a show request is refused;
    /// while it is null, show requests are dropped with only a log line.
    /// </summary>
    public static IAdSystemListener listener { get; set; }
    #endregion

    /// <summary>
    /// Does the actual showing; canShowPlacement refuses every placement while it is null.
    /// </summary>
    public static IAdSystemPlugin plugin { get; set; }

    /// <summary>
    /// Second receiver of parsed analytics events, besides DarkMatter.Instance.analytics.
    /// </summary>
    public static IAnalyticsTracker analyticsListener { get; set; }

    /// <summary>
    /// Placements refused by canShowPlacement. It is null between PreInitialize and a successful
    /// Initialize, which canShowPlacement treats as no placement disabled.
    /// </summary>
    private static List<string> disabledAdList = new List<string>();

    /// <summary>
    /// Starts true and is overwritten from the manifest by Initialize, which uses true when the key
    /// is missing.
    /// </summary>
    private static bool _enabled = true;

    public static bool enabled {
      get {
        return _enabled;
      }
      // Enabling starts initialization the first time, but only once PreInitialize has set the
      // instance.
      set {
        _enabled = value;
        
        //init on first enable
        if(value && _instance != null && !_instance.initialized) {
          _instance.Initialize();
        }
      }
    }

    /// <summary>
    /// Not serialized, so it starts false on each load instead of keeping a saved value.
    /// </summary>
    [System.NonSerialized]
    private bool _initialized;

    public bool initialized {
      get {
        return _initialized;
      }
      private set {
        _initialized = value;
      }
    }
    
    /// <summary>
    /// Must run before Initialize, because it resets the state that Initialize fills in, including
    /// the disabled list.
    /// </summary>
    public void PreInitialize() {
      if (_instance == null)
      {
        _instance = this;
      }

      // Assigning false through the property does not start initialization.
      enabled = false;
      initialized = false;
      listener = null;
      plugin = null;
      analyticsListener = null;
      disabledAdList = null;
      LogService.LogVerbose("AdSystemAdapter::preinitialize complete.");
    }

    /// <summary>
    /// Runs once per adapter: a successful run sets initialized, so repeat calls return early.
    /// </summary>
    public void Initialize() {
      if(initialized) {
        LogService.LogVerbose("AdSystemAdapter::initialize skipped - already initialized.");
        return;
      }
      
      //make sure core data is here
      if(Manifest.Instance == null) {
        LogService.LogError("AdSystemAdapter::Initialize() - Failed - Manifest.Instance is null.");
        throw new System.Exception("AdSystemAdapter::Initialize() - Failed - Manifest.Instance is null.");
      }

      // Writes the field instead of the enabled property, because assigning true through the
      // property while not initialized would call Initialize again. The value comes from
      // adsystemadapter.enabled and is true when the key is missing.
      _enabled = Manifest.Instance.GetValue<bool>(true, AdSystemManifestKeys.key_root, AdSystemManifestKeys.key_enabled);
      // When the manifest turns the system off, initialized stays false, so a later enabled = true
      // retries Initialize, which rereads the manifest.
      if(!_enabled) {
        LogService.LogVerbose("AdSystemAdapter::initialize skipped - system is disabled in the manfiest.");
        return;
      }

      //disabled ads list
      disabledAdList = Manifest.Instance.GetValue<List<string>>(new List<string>(), AdSystemManifestKeys.key_root, AdSystemManifestKeys.key_placements_disabled);

      initialized = true;
      LogService.LogVerbose("AdSystemAdapter::initialize complete.");
    }

    /// <summary>
    /// The listener is checked first because refusals are reported to it; the plugin check happens
    /// inside canShowPlacement.
    /// </summary>
    public static void showInterstitial(string placement) {
      
      if (listener == null)
      {
        LogService.LogError("AdSystemAdapter::showInterstitial - placement:" + placement + " err: listener plugin null. Set a plugin before trying to show an ad.");
        return;
      }

      // Null or empty means the placement may play; any other value is the reason it may not, and
      // it is passed to listener.onAdError.
      string ERROR = Instance.canShowPlacement(placement);
      if (string.IsNullOrEmpty(ERROR))
      {//no error
        LogService.LogVerbose("AdSystemAdapter::showInterstitial - started placement:" + placement);
        plugin.showInterstitial(placement);
      }
      else
      {
        LogService.LogError("AdSystemAdapter::showInterstitial - placement:" + placement + " err:" + ERROR);
        listener.onAdError(placement, ERROR);
      }
    }//showInterstitial

    /// <summary>
    /// Same gate and reporting as showInterstitial, but asks the plugin for a rewarded video.
    /// </summary>
    public static void showRewardedVideo(string placement)
    {
      

      if (listener == null)
      {
        LogService.LogError("AdSystemAdapter::showRewardedVideo - placement:" + placement + " err: listener plugin null. Set a plugin before trying to show an ad.");
        return;
      }

      string ERROR = Instance.canShowPlacement(placement);
      if (string.IsNullOrEmpty(ERROR))
      {//no error
        LogService.LogVerbose("AdSystemAdapter::showRewardedVideo - started placement:" + placement);
        plugin.showRewardedVideo(placement);
      }
      else
      {
        LogService.LogError("AdSystemAdapter::showRewardedVideo - placement:" + placement + " err:" + ERROR);
        listener.onAdError(placement, ERROR);
      }

    }//showRewardedVideo

    /// <summary>
    /// Expects a JSON array of objects using the short keys in AdSystemAdapterAnalyticsKeys, and
    /// does nothing unless adsystemadapter.analytics is true in the manifest (false when missing).
    /// For example [{"n":"shown","st1":"video"}] sends one event named shown with category video,
    /// the other strings empty and customParams null.
    /// </summary>
    public static void onAnalyticEvent(string jsonEventData) {
      bool enableAnalytics = Manifest.Instance.GetValue<bool>(false, AdSystemManifestKeys.key_root, AdSystemManifestKeys.key_analytics_enabled);
      if(!enableAnalytics) {
        return;
      }

      var events = TinyJSON.JSON.Load(jsonEventData).Make<List<Dictionary<string, object>>>();
      if(events == null || events.Count == 0) {
        return;
      }

      foreach(var eventData in events) {
        // Null or empty entries are skipped without stopping the rest of the batch.
        if(eventData == null || eventData.Count == 0) {
          continue;
        }

        // A missing key gives an empty string; a value that is not a string gives null through the
        // as cast.
        string name = eventData.ContainsKey(AdSystemAdapterAnalyticsKeys.key_name) ? eventData[AdSystemAdapterAnalyticsKeys.key_name] as string : string.Empty;
        string st1 = eventData.ContainsKey(AdSystemAdapterAnalyticsKeys.key_category) ? eventData[AdSystemAdapterAnalyticsKeys.key_category] as string : string.Empty;
        string st2 = eventData.ContainsKey(AdSystemAdapterAnalyticsKeys.key_subcat1)  ? eventData[AdSystemAdapterAnalyticsKeys.key_subcat1] as string : string.Empty;
        string st3 = eventData.ContainsKey(AdSystemAdapterAnalyticsKeys.key_subcat2)   ? eventData[AdSystemAdapterAnalyticsKeys.key_subcat2] as string : string.Empty;
        string value = eventData.ContainsKey(AdSystemAdapterAnalyticsKeys.key_value)     ? eventData[AdSystemAdapterAnalyticsKeys.key_value] as string : string.Empty;
        string[] customParams = eventData.ContainsKey(AdSystemAdapterAnalyticsKeys.key_customParams)  ? eventData[AdSystemAdapterAnalyticsKeys.key_customParams] as string[] : null;

        //send to analytics
        if(DarkMatter.Instance.analytics != null) {
          // Each event goes to every sink that is set, and neither sink depends on the other.
          DarkMatter.Instance.analytics.SendAnalyticsEvent(name, st1, st2, st3, value, customParams);
        }

        if(analyticsListener != null) {
          analyticsListener.SendAnalyticsEvent(name, st1, st2, st3, value, customParams);
        }
      }//for each events
    }

    /// <summary>
    /// Checks in a fixed order and returns the first reason that applies: system disabled, no
    /// plugin, then placement in the disabled list.
    /// </summary>
    private string canShowPlacement(string placement)
    {
      if (!enabled)
      {
        return "AdSystemAdapter is disabled in manifest.";
      }
      if (plugin == null)
      {
        return "Plugin is not set. Set an AdAdapterPlugin before trying to show an ad.";
      }
      if (disabledAdList != null && disabledAdList.Contains(placement))
      {
        return "Placement is in the disabled placements list in the manifest.";
      }

      return null;
    }


    #region IAdSystemListener

    /// <summary>
    /// Each callback below forwards to the static listener when one is set and is otherwise
    /// dropped.
    /// </summary>
    public void onAdLoading(string placement) {
      if (listener != null)
      {
        listener.onAdLoading(placement);
      }
    }

    public void onAdReady(string placement)
    {
      if (listener != null)
      {
        listener.onAdReady(placement);
      }
    }

    public void onAdShown(string placement)
    {
      if (listener != null)
      {
        listener.onAdShown(placement);
      }
    }

    public void onAdDismissed(string placement)
    {
      if (listener != null)
      {
        listener.onAdDismissed(placement);
      }
    }

    public void onAdError(string placement, string errorReason)
    {
      if (listener != null)
      {
        listener.onAdError(placement, errorReason);
      }

    }

    public void onAdRewarded(string placement, string rewardLabel, int rewardAmount)
    {
      if (listener != null)
      {
        listener.onAdRewarded(placement, rewardLabel, rewardAmount);
      }
    }

    #endregion

    internal void OnAdLoaded() {

    }
  }
}
