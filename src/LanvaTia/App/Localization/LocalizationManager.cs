using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;
using LanvaTia.App.Core;
using LanvaTia.App.Core.Bootstrapping;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;

namespace LanvaTia.App.Localization
{
    /// <summary>
    /// Holds the strings of the device's language (the first listed language when the device's is
    /// not listed). A key without a string gives the key itself.
    /// </summary>
    public class LocalizationManager : AbstractGameSystem
    {
        const string LOCAL_DIRECTORY = "Localization";

        public event Action OnLoadLocalDone;

        [Inject]
        GameData _gameData;

        [Inject]
        GameEventManager _eventManager;

        LocalizationServerData _serverData;

        Dictionary<string, string> _strings = new Dictionary<string, string>();

        public void SetServerData(LocalizationServerData data)
        {
            _serverData = data;
        }

        /// <summary>
        /// Loads the language's strings from the copy kept in the data folder, else from its url,
        /// then marks the localization loader done.
        /// </summary>
        public void LoadFromLocalOrDefault()
        {
            StartCoroutine(LoadStrings(GetLanguage()));
        }

        IEnumerator LoadStrings(LocalizationServerData.Language language)
        {
            string localPath = Path.Combine(Application.persistentDataPath, LOCAL_DIRECTORY, Path.GetFileName(language.url));
            string content;
            if (File.Exists(localPath))
            {
                content = File.ReadAllText(localPath);
            }
            else
            {
                var www = new WWW(language.url);
                yield return www;
                content = www.text;
            }
            _strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(content);

            BootstrapLoaderState.GetFromCache(_gameData).localizationLoaderState.isDone = true;
            _eventManager.Track(GameEvent.Bootstrap.LocalizationAsyncLoadComplete);

            if (OnLoadLocalDone != null)
            {
                OnLoadLocalDone();
            }
        }

        LocalizationServerData.Language GetLanguage()
        {
            string device = Application.systemLanguage.ToString();
            return _serverData.languages.Find(l => l.language == device) ?? _serverData.languages[0];
        }

        /// <summary>
        /// Set by the "localization add" command; a negative count cuts characters off the end.
        /// </summary>
        public int AddedCharacters { get; set; }

        /// <summary>
        /// With the "localization longest" setting on, every character is the wide 'W'.
        /// </summary>
        public string GetString(string key)
        {
            string text;
            text = _strings.TryGetValue(key, out text) ? text : key;
            if (PlayerPrefs.GetInt("isEnableLongestCharacter") == 1)
            {
                text = new string('W', text.Length);
            }
            return AddedCharacters < 0 ? text.Substring(0, Math.Max(0, text.Length + AddedCharacters)) : text + new string('W', AddedCharacters);
        }

        public string GetString(int key)
        {
            return GetString(key.ToString());
        }

        /// <summary>
        /// A key of a group of strings, e.g. group "opponent" and key "rose" read "opponent_rose".
        /// </summary>
        public string GetString(string group, string key)
        {
            return GetString(group + "_" + key);
        }

        public string GetString(EnumStringKeys key)
        {
            return GetString(key.ToString());
        }
    }
}
