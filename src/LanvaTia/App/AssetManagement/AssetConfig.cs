/*
 * Defines an editor-created configuration asset that lists local bundle names, a manifest version
 * number, output folder paths and per-bundle version entries. BundleVersion is the serializable
 * pair of bundle name and integer version stored in that list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LanvaTia.App.AssetManagement
{
    [System.Serializable]
    public class BundleVersion
    {
        public string bundleName;
        public int version;

        public BundleVersion(string bundle, int ver)
        {
            bundleName = bundle;
            version = ver;
        }
    }

    /// <summary>
    /// The menu attribute lets the asset be created from the Unity Create menu. Unity serializes
    /// the two private lists through SerializeField, and the properties expose them.
    /// </summary>
    [CreateAssetMenu(fileName = "AssetConfig", menuName = "Configuration/AssetConfig")]
    public class AssetConfig : ScriptableObject
    {
        [SerializeField]
        public int BundleManifestVersion;

        [SerializeField]
        List<string> m_LocalBundles = new List<string>();
        public List<string> LocalBundles
        {
            get { return m_LocalBundles; }
            set { m_LocalBundles = value; }
        }

        [SerializeField]
        public string LocalBundlesOutputLocation = "Assets/StreamingAssets";

        [SerializeField]
        public string DownloadedBundlesOutputLocation = "output";

        [SerializeField]
        List<BundleVersion> m_BundleVersions = new List<BundleVersion>();
        public List<BundleVersion> BundleVersions
        {
            get { return m_BundleVersions; }
            set { m_BundleVersions = value; }
        }
    }
}
