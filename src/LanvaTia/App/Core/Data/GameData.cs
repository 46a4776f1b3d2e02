/*
 * Keeps two layers of typed data. Global objects are built lazily from manifest prototypes keyed
 * by short class name, and saved values keyed by full type name are laid over them; profile
 * objects come only from the current profile's saved tokens. The load methods replace a saved
 * token map and drop the objects built so far, so the next Get rebuilds them. The save methods
 * turn every built object into a token, put it in the map and write the whole map encrypted
 * through SimpleCrypto. Prototypes must be in before the first GetGlobalData of a type, or
 * ClearDefaultData must follow them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace LanvaTia.App.Core.Data
{
    /// <summary>
    /// The game's data. Global data is built from the manifest's prototype values (keyed by class
    /// name) with the saved values laid over them, except for DontSave classes; profile data is
    /// saved per profile. Both are written to the data folder, encrypted.
    /// </summary>
    public class GameData
    {
        private const string GLOBAL_FILE = "global.dat";
        private const string DEFAULT_PROFILE = "default";

        /// <summary>
        /// With Replace, collections and objects that a constructor already filled are swapped for
        /// the JSON ones rather than appended to. Ignore skips self-references instead of throwing
        /// while serializing.
        /// </summary>
        private static readonly JsonSerializerSettings s_JsonSettings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        private SimpleCrypto m_Crypto;
        private MemCached m_MemCached = new MemCached();
        private Dictionary<string, JToken> m_Prototypes = new Dictionary<string, JToken>();
        /// <summary>
        /// This map also holds tokens of types not requested this session. SaveGlobalData
        /// overwrites only the built types, so those other entries are written back unchanged.
        /// </summary>
        private Dictionary<string, JToken> m_SavedGlobal = new Dictionary<string, JToken>();
        private Dictionary<Type, IGlobalData> m_GlobalData = new Dictionary<Type, IGlobalData>();
        private Dictionary<string, JToken> m_SavedProfile = new Dictionary<string, JToken>();
        private Dictionary<Type, IProfileData> m_ProfileData = new Dictionary<Type, IProfileData>();
        private string m_ProfileName = DEFAULT_PROFILE;

        public event Action OnProfileDataLoaded;

        public GameData(SimpleCrypto crypto)
        {
            m_Crypto = crypto;
        }

        public MemCached MemCached
        {
            get { return m_MemCached; }
        }

        /// <summary>
        /// Adds the manifest's values; a later value of the same class replaces the earlier one.
        /// </summary>
        public void AddPrototypeData(IDictionary<string, object> prototypeData)
        {
            foreach (KeyValuePair<string, object> kp in prototypeData)
            {
                // A null value becomes a JSON null token, which Create treats as missing and
                // answers with new T().
                m_Prototypes[kp.Key] = kp.Value == null ? JValue.CreateNull() : JToken.FromObject(kp.Value);
            }
        }

        /// <summary>
        /// Drops the global data built so far, so each is built again from the latest prototypes.
        /// </summary>
        public void ClearDefaultData()
        {
            m_GlobalData.Clear();
        }

        public T GetGlobalData<T>() where T : class, IGlobalData, new()
        {
            IGlobalData data;
            if (!m_GlobalData.TryGetValue(typeof(T), out data))
            {
                // Prototypes are looked up by the short type name, while saved values use the full
                // name.
                T created = Create<T>(m_Prototypes, typeof(T).Name);
                JToken saved;
                if (!IsDontSave(typeof(T)) && m_SavedGlobal.TryGetValue(typeof(T).FullName, out saved))
                {
                    // PopulateObject sets only the members present in the saved JSON. A member
                    // missing from an older save keeps its prototype value.
                    JsonConvert.PopulateObject(saved.ToString(), created, s_JsonSettings);
                }
                data = created;
                m_GlobalData[typeof(T)] = data;
            }
            // The map holds one object per type, so callers share one instance, and changes to it
            // are what SaveGlobalData writes.
            return (T)data;
        }

        public void LoadGlobalData()
        {
            m_SavedGlobal = ReadFile(GLOBAL_FILE);
            // Objects handed out before this call are no longer in the map, so later changes to
            // them are not saved.
            m_GlobalData.Clear();
        }

        public void SaveGlobalData()
        {
            foreach (KeyValuePair<Type, IGlobalData> kp in m_GlobalData)
            {
                if (!IsDontSave(kp.Key))
                {
                    m_SavedGlobal[kp.Key.FullName] = ToToken(kp.Value);
                }
            }
            WriteFile(GLOBAL_FILE, m_SavedGlobal);
        }

        public T GetProfileData<T>() where T : class, IProfileData, new()
        {
            IProfileData data;
            if (!m_ProfileData.TryGetValue(typeof(T), out data))
            {
                // Profile data has no prototype layer; a type without a saved token starts as new
                // T().
                data = Create<T>(m_SavedProfile, typeof(T).FullName);
                m_ProfileData[typeof(T)] = data;
            }
            return (T)data;
        }

        public void LoadProfileData(string profileName = DEFAULT_PROFILE)
        {
            m_ProfileName = profileName;
            m_SavedProfile = ReadFile(ProfileFile(profileName));
            m_ProfileData.Clear();
            // The event fires after the old objects are dropped, so handlers that call
            // GetProfileData get the new profile's data.
            if (OnProfileDataLoaded != null)
            {
                OnProfileDataLoaded();
            }
        }

        public void SaveProfileData()
        {
            foreach (KeyValuePair<Type, IProfileData> kp in m_ProfileData)
            {
                m_SavedProfile[kp.Key.FullName] = ToToken(kp.Value);
            }
            // Writes to the last loaded profile's file, e.g. "profile_default.dat" when
            // LoadProfileData ran without arguments.
            WriteFile(ProfileFile(m_ProfileName), m_SavedProfile);
        }

        /// <summary>
        /// Deletes the profile's file; if it is the current profile, its data starts anew.
        /// </summary>
        public void DeleteProfileData(string profileName)
        {
            string path = DataPath(ProfileFile(profileName));
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            // Deleting another profile leaves the current profile's data in memory untouched.
            if (profileName == m_ProfileName)
            {
                m_SavedProfile.Clear();
                m_ProfileData.Clear();
            }
        }

        private static T Create<T>(Dictionary<string, JToken> source, string key) where T : class, new()
        {
            JToken token;
            // Both a missing key and a JSON null give a fresh default instance.
            if (source.TryGetValue(key, out token) && token.Type != JTokenType.Null)
            {
                return JsonConvert.DeserializeObject<T>(token.ToString(), s_JsonSettings);
            }
            return new T();
        }

        private static JToken ToToken(object value)
        {
            // Goes through the serializer with the shared settings, so the stored token matches
            // what Create later deserializes.
            return JToken.Parse(JsonConvert.SerializeObject(value, s_JsonSettings));
        }

        private static bool IsDontSave(Type type)
        {
            return Attribute.IsDefined(type, typeof(DontSaveAttribute));
        }

        private static string ProfileFile(string profileName)
        {
            return "profile_" + profileName + ".dat";
        }

        private static string DataPath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }

        /// <summary>
        /// An unreadable file counts as no saved data.
        /// </summary>
        private Dictionary<string, JToken> ReadFile(string fileName)
        {
            string path = DataPath(fileName);
            if (File.Exists(path))
            {
                try
                {
                    // A Base64, padding or JSON error is caught here and logged, and reading then
                    // falls through to an empty map.
                    string json = m_Crypto.Decrypt(File.ReadAllText(path));
                    return JsonConvert.DeserializeObject<Dictionary<string, JToken>>(json);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Saved data " + fileName + " is unreadable: " + e.Message);
                }
            }
            return new Dictionary<string, JToken>();
        }

        private void WriteFile(string fileName, Dictionary<string, JToken> content)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            // The whole map is rewritten on every save. CreateDirectory does nothing when the
            // folder already exists.
            File.WriteAllText(DataPath(fileName), m_Crypto.Encrypt(JsonConvert.SerializeObject(content)));
        }
    }
}
