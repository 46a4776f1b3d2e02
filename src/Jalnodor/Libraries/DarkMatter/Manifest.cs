using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using RSG;
using TinyJSON;
using UnityEngine;
using UnityEngine.Networking;

namespace Jalnodor.Libraries.DarkMatter {
  /// <summary>
  /// The game's remote configuration: a JSON object whose sections are keyed by name (the
  /// [Manifest] classes by class name). It holds the game service's latest answer, kept in the
  /// data folder so the next start has it before the service answers.
  /// </summary>
  public class Manifest
  {
    private const string CACHE_FILE = "manifest.json";

    private static Manifest _instance;

    public static Manifest Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new Manifest();
        }
        return _instance;
      }
    }

    private JObject _values;

    public bool hasManifest
    {
      get { return _values != null; }
    }

    /// <summary>
    /// Reads the kept copy and starts taking the service's answers.
    /// </summary>
    public void PreInitialize()
    {
      string path = Path.Combine(Application.persistentDataPath, CACHE_FILE);
      _values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null;
      GameService.Instance.onManifestReceived -= OnManifestReceived;
      GameService.Instance.onManifestReceived += OnManifestReceived;
    }

    private void OnManifestReceived(string manifest)
    {
      _values = JObject.Parse(manifest);
      File.WriteAllText(Path.Combine(Application.persistentDataPath, CACHE_FILE), manifest);
    }

    /// <summary>
    /// The value at the path of keys, or defaultValue when the path or the manifest is missing.
    /// </summary>
    public T GetValue<T>(T defaultValue, params string[] path)
    {
      JToken token = _values;
      foreach (string key in path)
      {
        JObject section = token as JObject;
        token = section != null ? section[key] : null;
      }
      return token == null || token.Type == JTokenType.Null ? defaultValue : token.ToObject<T>();
    }

    /// <summary>
    /// Every section by its key; empty without a manifest.
    /// </summary>
    public IDictionary<string, object> GetValues()
    {
      return _values != null ? _values.ToObject<Dictionary<string, object>>() : new Dictionary<string, object>();
    }

    /// <summary>
    /// Asks the game service for the latest manifest; success tells whether it answered.
    /// </summary>
    public IPromise<GameServiceResponse> CheckForUpdate()
    {
      Promise<GameServiceResponse> result = new Promise<GameServiceResponse>();
      GameService.Instance.FetchManifest().Done(result.Resolve, error => result.Resolve(new GameServiceResponse()));
      return result;
    }
  }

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
