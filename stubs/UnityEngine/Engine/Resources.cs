// Stand-in for UnityEngine.Resources: assets the host registered by path (Register, stand-in only), otherwise
// blank placeholders of the type asked for, named after the last part of the path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Resources
    {
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        // Stand-in only: makes Resources.Load(path) return asset. A GameObject is turned into an asset (MarkAsAsset).
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go && !go.isAsset) go.MarkAsAsset();
            s_Registered[Normalize(path)] = asset;
        }

        private static string Normalize(string path) { return (path ?? string.Empty).Replace('\\', '/').Trim('/'); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Normalize(path);
            Object registered;
            if (s_Registered.TryGetValue(key, out registered) && registered)
            {
                if (systemTypeInstance.IsInstanceOfType(registered)) return registered;
                if (registered is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return go.GetComponent(systemTypeInstance);
                }
                return null;
            }
            string cacheKey = key + "|" + systemTypeInstance.FullName;
            Object placeholder;
            if (s_Placeholders.TryGetValue(cacheKey, out placeholder) && placeholder) return placeholder;
            // A path with nothing registered still usually yields a blank object here, whereas
            // Unity's Resources.Load returns null for a missing asset; the cache hands back the
            // same object on later loads of that path and type.
            int slash = key.LastIndexOf('/');
            placeholder = Placeholders.Make(systemTypeInstance, slash < 0 ? key : key.Substring(slash + 1));
            if (placeholder != null) s_Placeholders[cacheKey] = placeholder;
            return placeholder;
        }

        internal static void ResetState()
        {
            s_Placeholders.Clear();
            s_Registered.Clear();
        }
    }
}
