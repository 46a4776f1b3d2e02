using System.Collections.Generic;
using UnityEngine;
using RSG;
using Jalnodor.Libraries.DarkMatter.Nucleus.Core;
using Jalnodor.Libraries.DarkMatter.Nucleus.Util;

namespace LanvaTia.App.Core.AssetManagement
{
    /// <summary>
    /// Both maps are keyed by bundle name and start empty.
    /// </summary>
    public class AssetBundleVersions
    {
        public Dictionary<string, int> versions = new Dictionary<string, int>();
        public Dictionary<string, string> currentVariants = new Dictionary<string, string>();     
    }

    public class DownloadingAssetBundle
    {
        public string bundleName;
        public bool hasDone;
        public bool isSuccess;

        /// <summary>
        /// A new entry starts neither done nor successful.
        /// </summary>
        public DownloadingAssetBundle(string bundleName)
        {
            this.bundleName = bundleName;
            this.hasDone = false;
            this.isSuccess = false;
        }
    }
}
