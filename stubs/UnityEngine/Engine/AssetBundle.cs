// Stand-in for UnityEngine.AssetBundle, AssetBundleManifest and their requests. A bundle file is a plain text file
// listing its asset names, one per line (blank lines and lines starting with '#' are skipped); the bundle's name
// is its file name. Loading a listed asset gives a blank placeholder of the type asked for; an unlisted name gives
// null. A manifest bundle lists "AssetBundleManifest" and then one line per bundle:
// "<bundle name> [hash (32 hex digits)] [dependency ...]" (the hash defaults to one computed from the name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        public const string ManifestAssetName = "AssetBundleManifest";

        private static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        private readonly List<string> m_Lines = new List<string>();
        private readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
        private bool m_Unloaded;

        private AssetBundle(string bundleName, string content)
        {
            name = bundleName ?? string.Empty;
            using (StringReader reader = new StringReader(content ?? string.Empty))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                    m_Lines.Add(line);
                }
            }
        }

        public static AssetBundle LoadFromFile(string path) { return LoadFromFile(path, 0u, 0ul); }

        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            string content;
            try
            {
                content = File.ReadAllText(path);
            }
            catch (Exception e)
            {
                Debug.LogError("Unable to open archive file: " + path + " (" + e.Message + ")");
                return null;
            }
            return Register(new AssetBundle(Path.GetFileName(path), content));
        }

        // Bytes of a bundle file; such a bundle has no name.
        public static AssetBundle LoadFromMemory(byte[] binary) { return LoadFromMemory(binary, 0u); }

        public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
        {
            if (binary == null)
            {
                Debug.LogError("AssetBundle.LoadFromMemory: no data");
                return null;
            }
            return Register(new AssetBundle(string.Empty, Encoding.UTF8.GetString(binary)));
        }

        private static AssetBundle Register(AssetBundle bundle)
        {
            if (bundle.name.Length > 0 && s_Loaded.Any(b => b.name == bundle.name))
            {
                Debug.LogError("The AssetBundle '" + bundle.name + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            s_Loaded.Add(bundle);
            return bundle;
        }

        // Lower-case names, as the engine gives them.
        public string[] GetAllAssetNames()
        {
            return m_Lines.Select(l => l.ToLowerInvariant()).ToArray();
        }

        private string Find(string assetName)
        {
            if (string.IsNullOrEmpty(assetName)) return null;
            foreach (string line in m_Lines)
            {
                string entry = FirstWord(line);
                if (string.Equals(entry, assetName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(entry), assetName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(entry), assetName, StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
            }
            return null;
        }

        private static string FirstWord(string line)
        {
            int i = line.IndexOfAny(new[] { ' ', '\t' });
            return i < 0 ? line : line.Substring(0, i);
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            if (m_Unloaded)
            {
                Debug.LogError("AssetBundle " + this.name + " has been unloaded");
                return null;
            }
            string entry = Find(name);
            if (entry == null) return null;
            if (type == typeof(AssetBundleManifest) || (type == typeof(Object) && entry == ManifestAssetName))
            {
                return entry == ManifestAssetName ? MakeManifest() : null;
            }
            string key = entry + "|" + type.FullName;
            Object asset;
            if (m_Assets.TryGetValue(key, out asset) && asset) return asset;
            asset = Placeholders.Make(type, name);
            if (asset != null) m_Assets[key] = asset;
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Unloaded) return;
            m_Unloaded = true;
            s_Loaded.Remove(this);
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_Assets.Values)
                {
                    Object target = o is Component c ? c.gameObject : o;
                    if (target) Lifecycle.DestroyNow(target);
                }
            }
            m_Assets.Clear();
        }

        private AssetBundleManifest MakeManifest()
        {
            AssetBundleManifest manifest = new AssetBundleManifest { name = ManifestAssetName };
            bool after = false;
            foreach (string line in m_Lines)
            {
                if (!after)
                {
                    after = FirstWord(line) == ManifestAssetName;
                    continue;
                }
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                string bundle = parts[0];
                Hash128 hash = Hash128.Compute(bundle);
                int depStart = 1;
                if (parts.Length > 1 && parts[1].Length == 32 && parts[1].All(Uri.IsHexDigit))
                {
                    hash = Hash128.Parse(parts[1]);
                    depStart = 2;
                }
                manifest.Add(bundle, hash, parts.Skip(depStart).ToArray());
            }
            return manifest;
        }

        internal static void ResetState() { s_Loaded.Clear(); }
    }

    public partial class AssetBundleManifest : Object
    {
        private readonly List<string> m_Bundles = new List<string>();
        private readonly Dictionary<string, Hash128> m_Hashes = new Dictionary<string, Hash128>();
        private readonly Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();

        internal AssetBundleManifest() { }

        internal void Add(string bundle, Hash128 hash, string[] dependencies)
        {
            if (!m_Bundles.Contains(bundle)) m_Bundles.Add(bundle);
            m_Hashes[bundle] = hash;
            m_Dependencies[bundle] = dependencies ?? new string[0];
        }

        public string[] GetAllAssetBundles() { return m_Bundles.ToArray(); }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 h;
            return assetBundleName != null && m_Hashes.TryGetValue(assetBundleName, out h) ? h : default(Hash128);
        }
    }
}
