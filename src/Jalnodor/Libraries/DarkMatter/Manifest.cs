using TinyJSON;
using UnityEngine;
using UnityEngine.Networking;

namespace Jalnodor.Libraries.DarkMatter {
  /// <summary>
  /// Short JSON keys read from each ad analytics event in onAnalyticEvent.
  /// </summary>
  public class AdSystemAdapterAnalyticsKeys
  {
    public const string key_name = "n";
    public const string key_category = "st1";
    public const string key_subcat1 = "st2";
    public const string key_subcat2 = "st3";
    public const string key_value = "v";
    public const string key_customParams = "cp";
  }

  /// <summary>
  /// Manifest path keys: the "adsystemadapter" section holds the enabled switch, the analytics
  /// switch and the list of disabled placements.
  /// </summary>
  public class AdSystemManifestKeys
  {
    public const string key_root = "adsystemadapter";
    public const string key_enabled = "enabled";
    public const string key_analytics_enabled = "analytics";
    public const string key_placements_disabled = "disabledPlacements";
  }
}
