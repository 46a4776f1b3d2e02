// Stand-in for UnityEngine.PlayerPrefs: string/int/float preferences kept in PlayerPrefs.json in the data folder
// (Application.persistentDataPath); every change is written at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public partial class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.json";

        private static readonly object s_Lock = new object();
        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        // Reads the file again when the data folder has changed (tests point GAME_DATA_DIR elsewhere).
        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values != null && s_LoadedFrom == path) return s_Values;
                s_Values = new Dictionary<string, object>();
                s_LoadedFrom = path;
                if (File.Exists(path))
                {
                    try
                    {
                        JsonTextReader reader = new JsonTextReader(new StringReader(File.ReadAllText(path)));
                        reader.DateParseHandling = DateParseHandling.None;
                        JObject root = JObject.Load(reader);
                        foreach (JProperty p in root.Properties())
                        {
                            JToken v = p.Value;
                            // Integers and floats keep their JSON type; anything else, such as a
                            // boolean or a nested object, is kept as its text, so GetInt on that
                            // key gives the default.
                            switch (v.Type)
                            {
                                case JTokenType.Integer: s_Values[p.Name] = v.Value<int>(); break;
                                case JTokenType.Float: s_Values[p.Name] = v.Value<float>(); break;
                                default: s_Values[p.Name] = v.ToString(); break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // If parsing fails part way, the values read so far stay loaded, and the
                        // next change writes only those back over the file.
                        Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
                    }
                }
                return s_Values;
            }
        }

        private static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key] = value;
                Write();
            }
        }

        private static void Write()
        {
            JObject root = new JObject();
            foreach (KeyValuePair<string, object> kv in s_Values)
            {
                if (kv.Value is int i) root[kv.Key] = i;
                else if (kv.Value is float f) root[kv.Key] = new JValue((double)f);
                else root[kv.Key] = kv.Value as string;
            }
            string path = FilePath;
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, root.ToString(Formatting.Indented));
            File.Move(tmp, path, true);
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
            }
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
            }
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock) return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (Values.Remove(key)) Write();
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
                Write();
            }
        }

        // Changes are already on disk; kept for the callers.
        public static void Save()
        {
            lock (s_Lock)
            {
                Dictionary<string, object> unused = Values;
                Write();
            }
        }

        internal static void ResetCache()
        {
            lock (s_Lock)
            {
                s_Values = null;
                s_LoadedFrom = null;
            }
        }
    }
}
