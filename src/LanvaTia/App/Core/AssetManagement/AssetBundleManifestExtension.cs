/*
 * Splits an AssetBundleManifest's bundles into built-in and remote sets by name. A bundle is
 * built-in when its name starts with "builtin_", and every other bundle counts as remote.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LanvaTia.App.Core.AssetManagement
{
    public static class AssetBundleManifestExtension
    {
        const string ASSET_BUNDLE_BUILT_IN_PREFIX = "builtin_";
        const string DOT = ".";

        public static List<string> GetBuiltinAssetBundleNames(this AssetBundleManifest manifest)
        {
            var builtinAssetNames = new List<string>();
            var bundles = manifest.GetAllAssetBundles();
            foreach (var bundle in bundles)
            {
                if (IsBuiltinAssetBundle(bundle))
                    builtinAssetNames.Add(bundle);
            }
            return builtinAssetNames;
        }

        public static List<string> GetRemoteAssetBundleNames(this AssetBundleManifest manifest)
        {
            var remoteAssetNames = new List<string>();
            var bundles = manifest.GetAllAssetBundles();
            foreach (var bundle in bundles)
            {
                if (!IsBuiltinAssetBundle(bundle))
                    remoteAssetNames.Add(bundle);
            }
            return remoteAssetNames;
        }

        public static bool IsBuiltinAssetBundle(this string bundleName)
        {
            // Null or empty names are never built-in. Example: "builtin_ui" is built-in, while
            // "ui" and "my_builtin_ui" are remote.
            return string.IsNullOrEmpty(bundleName) ? false : bundleName.StartsWith(ASSET_BUNDLE_BUILT_IN_PREFIX);
        }

        public static bool IsVariantAssetBundle(this string bundleName)
        {
            // Any dot makes the name a variant, following Unity's "name.variant" naming. For
            // example, "ui.hd" is a variant and "ui" is not.
            return string.IsNullOrEmpty(bundleName) ? false : bundleName.Contains(DOT);
        }
    }
}
