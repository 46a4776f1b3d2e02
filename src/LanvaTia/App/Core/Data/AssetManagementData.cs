/*
 * Global asset-bundle settings that both bootstrap loaders read: the download root url, formatted
 * by AppConfig, and the active variants.
 */
using System.Collections.Generic;

namespace LanvaTia.App.Core.Data
{
    [Manifest]
    [DontSave]
    public class AssetManagementData : IGlobalData
    {
        [ManifestDescription(tooltip = "Root url to download asset bundles from.")]
        public string url;

        public List<string> activeVariants = new List<string>();
        public bool forceVariantSwap = true;
    }
}
