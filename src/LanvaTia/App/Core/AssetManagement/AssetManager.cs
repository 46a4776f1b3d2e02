/*
 * Manages Unity asset bundles in two groups. Built-in bundles, whose names start with "builtin_",
 * come from the persistent data folder or from StreamingAssets. Remote bundles are downloaded from
 * a server into the persistent data folder. A server update fetches the remote manifest and
 * compares hashes with the local manifest. It then downloads the changed bundles in parallel into
 * a temporary folder, and moves them into place only after every download succeeds. Results come
 * back through the events rather than return values. Progress weights the manifest at 0.3 and the
 * bundles at 0.7.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;
using System;
using System.Text;
using System.Linq;
using System.IO;
using System.Collections;
using DG.Tweening;
using LanvaTia.App.Core;
using LanvaTia.WebRequest;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Bootstrapping;

namespace LanvaTia.App.Core.AssetManagement
{
    public class AssetBundleVersions
    {
        public Dictionary<string, int> versions = new Dictionary<string, int>();
        public Dictionary<string, string> currentVariants = new Dictionary<string, string>();     
    }

    /// <summary>
    /// Holds the state of one pending download. hasDone turns true when a response arrives, whether
    /// it succeeded or failed. isSuccess turns true only on success.
    /// </summary>
    public class DownloadingAssetBundle
    {
        public string bundleName;
        public bool hasDone;
        public bool isSuccess;

        public DownloadingAssetBundle(string bundleName)
        {
            this.bundleName = bundleName;
            this.hasDone = false;
            this.isSuccess = false;
        }
    }

    public class AssetManager : AbstractGameSystem
    {
        /// <summary>
        /// isNewAssetBundle is true when bundle downloads were needed, even if they failed. It is
        /// false when the manifest request failed or nothing had changed.
        /// </summary>
        public delegate void EventLoadFromServerDone(bool isSuccess, bool isNewAssetBundle);
        public delegate void EventLoadFromLocalDone(bool isSuccess);
        public delegate void EventLoadBuiltInDone();
        public delegate void EventUpdateProgress(float progress);  // pass progress value in [0, 1]

        /// <summary>
        /// Local prefers the copies in the persistent data folder and falls back to StreamingAssets
        /// per bundle. Streaming reads only from StreamingAssets.
        /// </summary>
        public enum AssetLoadPriority { Local, Streaming }
        public enum AssetDownloadLocation { Scene, Local, Server }

        public event EventLoadFromServerDone OnLoadFromServerDone;
        public event EventLoadFromLocalDone OnLoadFromLocalDone;
        public event EventLoadBuiltInDone OnLoadBuiltInDone;
        public event EventUpdateProgress OnUpdateProgress;

        private const string ASSET_BUNDLE_MANIFEST_NAME = "bundle_manifest";
        private const string ASSET_BUNDLE_DIRECTORY_NAME = "Downloaded Content";
        private const string ASSET_BUNDLE_DIRECTORY_TEMP_NAME = "Downloaded Content Temp";
        private const string ASSET_BUNDLE_STREAMING_DIRECTORY_NAME = "AssetBundles";

        private const string EDITOR_PERSISTENT_DATA_PATH = "Assets/../Export";

        private string _downloadUrl;
        /// <summary>
        /// Variant tokens here are matched by substring against bundle names, not by exact
        /// equality.
        /// </summary>
        private string[] _activeVariants;
        /// <summary>
        /// Downloaded remote bundles go in this list. Built-in bundles go in the next one, and
        /// UnloadAllAssetBundles clears only the downloaded list.
        /// </summary>
        private List<AssetBundle> _loadedAssetBundles = new List<AssetBundle>();
        private List<AssetBundle> _loadedBuiltInAssetBundles = new List<AssetBundle>();
        /// <summary>
        /// This is the manifest read from the persistent data folder. It acts as the hash baseline
        /// for deciding which server bundles to download.
        /// </summary>
        private AssetBundleManifest _localManifest;
        private AssetBundleManifest _builtInManifest;

        /** For download progress */
        private const float DOWNLOAD_MANIFEST_WEIGHT = 0.3f;
        private const float DOWNLOAD_ASSET_BUNDLE_WEIGHT = 0.7f;
        /// <summary>
        /// The list is replaced on each server check and kept after a failure, so a retry
        /// re-requests only the bundles that failed.
        /// </summary>
        private List<DownloadingAssetBundle> _downloadingBundles = new List<DownloadingAssetBundle>();
        private float _updateManifestProgress;
        private float _updateBundleProgress;

        /// <summary>
        /// GetBundleUrl appends bundle names directly to downloadUrl, so the URL must already end
        /// with its separator.
        /// </summary>
        public void SetupConfig(string downloadUrl, string[] activeVariants)
        {
            _downloadUrl = downloadUrl;
            _activeVariants = activeVariants;
        }

        /// <summary>
        /// With Local priority, the persistent manifest serves as the built-in manifest. The
        /// streaming manifest is used only when that is null or lists no "builtin_" bundles.
        /// OnLoadBuiltInDone fires after the bundles are loaded, whichever path was taken.
        /// </summary>
        public IEnumerator LoadBuiltInAssetBundles(AssetLoadPriority priority)
        {
            if (priority == AssetLoadPriority.Local)
            {
                LoadLocalBundleManifest();
                _builtInManifest = _localManifest;
                if (_builtInManifest == null || _builtInManifest.GetBuiltinAssetBundleNames().Count == 0)
                {
                    /** Use streaming manifest if we can't load local manifest */
                    yield return LoadBuiltInBundleManifest();
                }
            }
            else
            {
                yield return LoadBuiltInBundleManifest();
            }
            yield return _LoadBuiltinAssetBundles(priority);

            if (OnLoadBuiltInDone != null)
            {
                OnLoadBuiltInDone();
            }
        }

        /// <summary>
        /// The default priority is Local, which is the priority ReloadBuitinAssetBundles uses.
        /// </summary>
        private IEnumerator _LoadBuiltinAssetBundles(AssetLoadPriority priority = AssetLoadPriority.Local)
        {
            /** Load builtin bundle from files  */
            foreach (var bundleName in _builtInManifest.GetBuiltinAssetBundleNames())
            {
                if (priority == AssetLoadPriority.Local)
                {
                    String filePath = GetBundlePath(bundleName);
                    if (File.Exists(filePath))
                    {
                        // Any already-loaded bundle with this name is unloaded first, because
                        // Unity refuses to load the same bundle twice.
                        CheckAndUnloadExistingBuiltinBundle(bundleName);
                        AssetBundle builtInBundle = LoadAssetBundle(bundleName);
                        if (builtInBundle != null) _loadedBuiltInAssetBundles.Add(builtInBundle);
                    }
                    else  // load from streaming if local asset bundles are missing
                    {
                        // A bundle named in the manifest but missing from disk is loaded from
                        // StreamingAssets instead.
                        yield return LoadBundleFromStreaming(bundleName);
                    }
                }
                else  // load directly from streaming if preloading builtin bundles
                {
                    yield return LoadBundleFromStreaming(bundleName);
                }
            }
        }

        public IEnumerator LoadBundleFromStreaming(string bundleName)
        {
            string relativePath = string.Format("{0}/{1}", ASSET_BUNDLE_STREAMING_DIRECTORY_NAME, bundleName);
            string filePath = Path.Combine(Application.streamingAssetsPath, relativePath);
            AssetBundle bundle = null;

            // A "://" in the path means StreamingAssets is reachable only as a URL, as on Android.
            // In that case the bytes are fetched with WWW and loaded from memory, while plain
            // paths load straight from the file.
            if (filePath.Contains("://"))
            {
                WWW www = new WWW(filePath);
                yield return www;

                // The old copy is unloaded only after the download, so it stays usable while the
                // request is pending.
                CheckAndUnloadExistingBuiltinBundle(bundleName);
                bundle = AssetBundle.LoadFromMemory(www.bytes);
                www.Dispose();
            }
            else
            {
                CheckAndUnloadExistingBuiltinBundle(bundleName);
                bundle = AssetBundle.LoadFromFile(filePath);
            }

            // A failed load adds nothing, and the earlier copy of the bundle has already been
            // unloaded.
            if (bundle != null) _loadedBuiltInAssetBundles.Add(bundle);
        }

        /// <summary>
        /// Reads the build manifest shipped in StreamingAssets. If the bundle cannot be loaded,
        /// _builtInManifest keeps its previous value.
        /// </summary>
        public IEnumerator LoadBuiltInBundleManifest()
        {
            string relativePath = string.Format("{0}/{1}", ASSET_BUNDLE_STREAMING_DIRECTORY_NAME, ASSET_BUNDLE_MANIFEST_NAME);
            string filePath = Path.Combine(Application.streamingAssetsPath, relativePath);
            AssetBundle bundle = null;

            if (filePath.Contains("://"))
            {
                WWW www = new WWW(filePath);
                yield return www;
                bundle = AssetBundle.LoadFromMemory(www.bytes);
                www.Dispose();
            }
            else
            {
                bundle = AssetBundle.LoadFromFile(filePath);
            }

            if (bundle != null)
            {
                _builtInManifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                // Unload(false) frees the bundle but keeps the extracted manifest object alive.
                bundle.Unload(false);
            }
        }

        public IEnumerator ReloadBuitinAssetBundles()
        {
            yield return _LoadBuiltinAssetBundles();
        }

        /// <summary>
        /// The loop breaks right after Remove, because continuing to enumerate a modified List
        /// would throw.
        /// </summary>
        private void CheckAndUnloadExistingBuiltinBundle(string bundleName)
        {
            foreach (var bundle in _loadedBuiltInAssetBundles)
            {
                if (bundle != null && bundle.name.Equals(bundleName))
                {
                    _loadedBuiltInAssetBundles.Remove(bundle);
                    bundle.Unload(false);
                    break;
                }
            }
        }

        /// <summary>
        /// Loading is all-or-nothing. Every required remote bundle file is checked before any is
        /// loaded, and the callback reports false without loading anything if the manifest or any
        /// file is missing.
        /// </summary>
        public void LoadAssetFromLocal()
        {
            LoadLocalBundleManifest();

            if (_localManifest == null)
            {
                OnLoadFromLocalCallback(false);
                return;
            }

            if (CheckLocalBundlelVaidPaths() == false)
            {
                OnLoadFromLocalCallback(false);
                return;
            }

            LoadLocalAssetBundles();
            OnLoadFromLocalCallback(true);
        }

        /// <summary>
        /// When the manifest file is absent, _localManifest keeps whatever was loaded before rather
        /// than becoming null.
        /// </summary>
        public void LoadLocalBundleManifest()
        {
            AssetBundle manifestBundle = LoadAssetBundle(ASSET_BUNDLE_MANIFEST_NAME);
            if (manifestBundle != null)
            {
                _localManifest = manifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                manifestBundle.Unload(false);
            }
        }

        /// <summary>
        /// Only remote bundles are checked, with inactive variants excluded. Built-in bundles are
        /// not checked because they can fall back to StreamingAssets.
        /// </summary>
        private bool CheckLocalBundlelVaidPaths()
        {
            List<string> bundleNames = GetBundleNamesFromLocalManifest();
            foreach (var bundleName in bundleNames)
            {
                string filePath = GetBundlePath(bundleName);
                if (File.Exists(filePath) == false) return false;
            }
            return true;
        }

        private void LoadLocalAssetBundles()
        {
            List<string> bundleNames = GetBundleNamesFromLocalManifest();
            foreach (var bundleName in bundleNames)
            {
                AssetBundle bundle = LoadAssetBundle(bundleName);
                if (bundle != null) _loadedAssetBundles.Add(bundle);
            }
        }

        /// <summary>
        /// Both progress parts are reset first so the reported value starts at 0. The request's
        /// progress feeds only the manifest share. The response callback decides whether any
        /// bundles need downloading.
        /// </summary>
        public void CheckAndUpdateFromServer()
        {
            _updateBundleProgress = 0f;
            _updateManifestProgress = 0f;
            string manifestUrl = GetBundleUrl(ASSET_BUNDLE_MANIFEST_NAME);
            HttpRequestHelper.GetBytes(manifestUrl, (float progress) => UpdateManifestProgress(progress), (response) =>
            {
                if (response.success)
                {
                    // The manifest is saved to the temp folder beside the bundles.
                    // ReplaceNewAssetBundles then moves it into place with them, so the local
                    // manifest changes only after every bundle has downloaded.
                    SaveAssetBundleTemporary(ASSET_BUNDLE_MANIFEST_NAME, response.bytes);  // save temporary manifest

                    AssetBundle serverManifestBundle = AssetBundle.LoadFromMemory(response.bytes);
                    AssetBundleManifest serverManifest = serverManifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                    _downloadingBundles = GetUpdateBundleNames(serverManifest);
                    // Unload(true) also destroys the manifest object, which is safe because the
                    // download list has already been built from it.
                    serverManifestBundle.Unload(true);

                    if (_downloadingBundles.Count == 0)
                    {
                        CheckLoadAssetBundles();
                        OnLoadFromServerCallback(true, false);
                        // With nothing to download, the temp folder is deleted along with the
                        // saved server manifest, and the local manifest is left as it was.
                        Directory.Delete(GetTemporaryDirectoryPath(), true);
                    }
                    else
                    {
                        DownloadUpdateAssetBundle();
                    }
                }
                else
                {
                    OnLoadFromServerCallback(false, false);
                }
            });
        }

        /// <summary>
        /// A built-in bundle is listed only when its hash differs from the local manifest. A remote
        /// bundle is listed when its hash differs or its file is missing, and remote variants are
        /// listed only when they are active. For example, "tex.sd" is skipped while only "hd" is
        /// active.
        /// </summary>
        private List<DownloadingAssetBundle> GetUpdateBundleNames(AssetBundleManifest manifest)
        {
            List<string> updatedBundles = new List<string>();
            foreach (var bundleName in manifest.GetBuiltinAssetBundleNames())
            {
                if (IsBundleDifferenceHash(bundleName, manifest.GetAssetBundleHash(bundleName)))
                {
                    updatedBundles.Add(bundleName);
                }
            }

            foreach (var bundleName in manifest.GetRemoteAssetBundleNames())
            {
                String filePath = GetBundlePath(bundleName);

                if (AssetBundleManifestExtension.IsVariantAssetBundle(bundleName))
                {
                    if (IsActiveVariant(bundleName))
                    {
                        if (IsBundleDifferenceHash(bundleName, manifest.GetAssetBundleHash(bundleName)) || !File.Exists(filePath))
                        {
                            updatedBundles.Add(bundleName);
                        }
                    }
                }
                else if (IsBundleDifferenceHash(bundleName, manifest.GetAssetBundleHash(bundleName)) || !File.Exists(filePath))
                {
                    updatedBundles.Add(bundleName);
                }
            }

            List<DownloadingAssetBundle> downloadingBundles = new List<DownloadingAssetBundle>();
            foreach (var bundleName in updatedBundles)
            {
                downloadingBundles.Add(new DownloadingAssetBundle(bundleName));
            }
            return downloadingBundles;
        }

        /// <summary>
        /// All requests are started at once, and entries that already succeeded are skipped. Each
        /// callback closes over its own entry and checks for overall completion, so the last
        /// response to arrive triggers the replace or the failure callback.
        /// </summary>
        private void DownloadUpdateAssetBundle()
        {
            foreach (var downloading in _downloadingBundles)
            {
                if (downloading.isSuccess) continue;  // skip if already success

                string url = GetBundleUrl(downloading.bundleName);
                HttpRequestHelper.GetBytes(url, null /*Ignore progress, fake onCompleted progress => 1.0*/, (res) =>
                {
                    if (res.success)
                    {
                        downloading.hasDone = true;
                        downloading.isSuccess = true;
                        SaveAssetBundleTemporary(downloading.bundleName, res.bytes);  // save temporary asset
                        // Each success adds 1 to the finished count, which UpdateProgressCallback
                        // divides by the number of bundles.
                        UpdateBundleProgress(1f / 1); // Update processing progress
                    }
                    else
                    {
                        downloading.hasDone = true;
                        downloading.isSuccess = false;
                    }

                    CheckDownloadBundleComplete();
                });
            }
        }

        /// <summary>
        /// Nothing happens until every entry has hasDone set. On failure, the downloaded temp files
        /// are left in place and nothing is moved.
        /// </summary>
        private void CheckDownloadBundleComplete()
        {
            if (IsDownloadingBundleComplete())
            {
                if (IsDownloadingBundleSuccess())
                {
                    ReplaceNewAssetBundles();
                    CheckLoadAssetBundles();
                    OnLoadFromServerCallback(true, true);
                }
                else
                {
                    OnLoadFromServerCallback(false, true);
                }
            }
        }

        private void SaveAssetBundleTemporary(string bundleName, byte[] bytes)
        {
            string tempDirPath = GetTemporaryDirectoryPath();
            // The folder is created on each save, and a file with the same bundle name is
            // overwritten.
            Directory.CreateDirectory(tempDirPath);
            string filePath = Path.Combine(tempDirPath, bundleName);
            File.WriteAllBytes(filePath, bytes);
        }

        private bool IsDownloadingBundleComplete()
        {
            foreach (var downloading in _downloadingBundles)
            {
                if (!downloading.hasDone) return false;
            }
            return true;
        }

        /// <summary>
        /// This is checked only after IsDownloadingBundleComplete, so a false result means at least
        /// one request failed.
        /// </summary>
        private bool IsDownloadingBundleSuccess()
        {
            foreach (var downloading in _downloadingBundles)
            {
                if (!downloading.isSuccess) return false;
            }
            return true;
        }

        // Delegate callback to process progress
        private void UpdateManifestProgress(float progress)  // [0, 1]
        {
            _updateManifestProgress = progress;
            UpdateProgressCallback();
        }

        // Delegate callback to process progress
        private void UpdateBundleProgress(float progress)    // [0, 1]
        {
            _updateBundleProgress += progress;
            UpdateProgressCallback();
        }

        // Update progress value in range [0,1]
        private void UpdateProgressCallback()
        {
            float currentProgress = 0f;
            if (_downloadingBundles.Count != 0)
            {
                currentProgress = _updateBundleProgress / _downloadingBundles.Count * DOWNLOAD_ASSET_BUNDLE_WEIGHT;
            }
            float manifestProgress = _updateManifestProgress * DOWNLOAD_MANIFEST_WEIGHT;
            float progress = currentProgress + manifestProgress;
            if (OnUpdateProgress != null)
            {
                OnUpdateProgress(progress);
            }
        }

        private void OnLoadFromServerCallback(bool isSuccess, bool isNewBundle)
        {
            if (OnLoadFromServerDone != null)
            {
                OnLoadFromServerDone(isSuccess, isNewBundle);
            }
        }

        private void OnLoadFromLocalCallback(bool isSuccess)
        {
            if (OnLoadFromLocalDone != null)
            {
                OnLoadFromLocalDone(isSuccess);
            }
        }

        /// <summary>
        /// Setting hasDone to isSuccess reopens only the failed entries, so the completion check
        /// waits for their retries. With no pending list, it retries from the manifest step.
        /// </summary>
        public void RetryDownloadFailedBundle()
        {
            if (_downloadingBundles.Count != 0)
            {
                foreach (var asset in _downloadingBundles)
                {
                    asset.hasDone = asset.isSuccess;
                }
                DownloadUpdateAssetBundle();
            }
            else 
            {
                CheckAndUpdateFromServer();
            }
        }

        /// <summary>
        /// The update is triggered only when a variant is new. Removing variants alone leaves
        /// _activeVariants unchanged and starts no download.
        /// </summary>
        public void RecheckActiveVariants(string[] variants)
        {
            List<string> recentActiveVariants = new List<string>(_activeVariants);
            bool isUpdated = false;

            foreach (var variant in variants)
            {
                if (!recentActiveVariants.Contains(variant))
                {
                    isUpdated = true;
                    break;
                }
            }

            if (isUpdated)
            {
                _activeVariants = variants;
                CheckAndUpdateFromServer();
            }
        }

        /// <summary>
        /// Downloaded bundles are searched before built-in ones, so a downloaded bundle wins when
        /// names clash. With isMatchWholeWords false, the first name containing the text is
        /// returned, so "ui" can match "builtin_ui".
        /// </summary>
        public AssetBundle GetLoadedAssetBundle(string bundleName, bool isMatchWholeWords = true)
        {
            if (isMatchWholeWords)
            {
                foreach (var assetBundle in _loadedAssetBundles)
                {
                    if (assetBundle.name.Equals(bundleName))
                        return assetBundle;
                }
                foreach (var assetBundle in _loadedBuiltInAssetBundles)
                {
                    if (assetBundle.name.Equals(bundleName))
                        return assetBundle;
                }

            }
            else
            {
                foreach (AssetBundle assetBundle in _loadedAssetBundles)
                {
                    if (assetBundle.name.Contains(bundleName))
                        return assetBundle;
                }
                foreach (var assetBundle in _loadedBuiltInAssetBundles)
                {
                    if (assetBundle.name.Contains(bundleName))
                        return assetBundle;
                }
            }

            return null;
        }

        /// <summary>
        /// Asset names from GetAllAssetNames are lowercase paths, so the name is lowercased for the
        /// Contains test. The exact name check then rules out partial matches such as "hero" inside
        /// "hero_big". Only downloaded bundles are searched.
        /// </summary>
        public T LoadResourceFromLoadedBundles<T>(string name) where T : UnityEngine.Object
        {
            foreach (AssetBundle bundle in _loadedAssetBundles)
            {
                string[] bundleAssets = bundle.GetAllAssetNames();
                for (int i = 0; i < bundleAssets.Length; ++i)
                {
                    if (bundleAssets[i].Contains(name.ToLower()))
                    {
                        T tempModel = bundle.LoadAsset<T>(name);
                        if (tempModel != null && tempModel.name == name)
                            return tempModel;
                    }
                }
            }
            return null;
        }
        #region Private Methods

        /// <summary>
        /// Requires _localManifest to be loaded. The result lists the remote bundles that should be
        /// on disk, keeping non-variants and active variants only.
        /// </summary>
        private List<string> GetBundleNamesFromLocalManifest()
        {
            List<string> bundleNames = new List<string>();
            foreach (var bundleName in _localManifest.GetRemoteAssetBundleNames())
            {
                if (AssetBundleManifestExtension.IsVariantAssetBundle(bundleName))
                {
                    if (IsActiveVariant(bundleName))
                    {
                        bundleNames.Add(bundleName);
                    }
                }
                else
                {
                    bundleNames.Add(bundleName);
                }
            }

            return bundleNames;
        }

        /// <summary>
        /// A substring match is used here. For example, the variant "hd" makes "tex.hd" active, and
        /// also any other bundle name containing "hd".
        /// </summary>
        private bool IsActiveVariant(string bundleName)
        {
            foreach (var variant in _activeVariants)
            {
                if (bundleName.Contains(variant))
                    return true;
            }
            return false;
        }

        private AssetBundle LoadAssetBundle(string bundleName)
        {
            string filePath = GetBundlePath(bundleName);
            if (File.Exists(filePath))
            {
                return AssetBundle.LoadFromFile(filePath);
            }
            return null;
        }

        private string GetBundlePath(string bundleName)
        {
            return Path.Combine(GetBundleDirectoryPath(), bundleName);
        }

        /// <summary>
        /// The name is simply appended to the URL, so "base/" + "bundle_manifest" gives
        /// "base/bundle_manifest".
        /// </summary>
        private string GetBundleUrl(string bundleName)
        {
            return _downloadUrl + bundleName;
        }

        private string GetBundleDirectoryPath()
        {
            return Application.persistentDataPath + "/" + ASSET_BUNDLE_DIRECTORY_NAME;
        }

        private string GetTemporaryDirectoryPath()
        {
            return Application.persistentDataPath + "/" + ASSET_BUNDLE_DIRECTORY_TEMP_NAME;
        }

        /// <summary>
        /// Returns true when there is no local manifest, or the local manifest has no valid hash
        /// for the name. It also returns true when the hashes differ, so a bundle unknown locally
        /// is always treated as changed.
        /// </summary>
        private bool IsBundleDifferenceHash(string bundleName, Hash128 hashCode)
        {
            if (_localManifest != null)
            {
                Hash128 localHashCode = _localManifest.GetAssetBundleHash(bundleName);
                if (localHashCode.isValid && localHashCode.Equals(hashCode))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Every file in the temp folder, including the manifest, replaces its counterpart in the
        /// bundle folder. The temp folder is removed afterwards.
        /// </summary>
        private void ReplaceNewAssetBundles()
        {
            Directory.CreateDirectory(GetBundleDirectoryPath());
            string tempDirPath = GetTemporaryDirectoryPath();
            string[] tempAssetBundles = Directory.GetFiles(tempDirPath);

            foreach (var tempAssetBundle in tempAssetBundles)
            {
                string bundleName = Path.GetFileName(tempAssetBundle);
                string filePath = GetBundlePath(bundleName);

                File.Delete(filePath);  // Overwrite it directly then Directory.Move will crush
                Directory.Move(tempAssetBundle, filePath);
            }
            Directory.Delete(tempDirPath, true);
        }

        /// <summary>
        /// Loads only when nothing is loaded yet. Already loaded bundles are not reloaded after a
        /// replace, but the local manifest is read again.
        /// </summary>
        private void CheckLoadAssetBundles()
        {
            LoadLocalBundleManifest();
            if (_loadedAssetBundles.Count == 0)
            {
                LoadLocalAssetBundles();
            }
        }


        /// <summary>
        /// A null array counts as loaded, and so does an empty one. Each variant must appear as a
        /// substring in at least one downloaded bundle name, and built-in bundles are not checked.
        /// </summary>
        public bool IsActiveVariantsLoaded(string[] activeVariants)
        {
            if (activeVariants == null)
            {
                return true;
            }

            foreach (var variant in activeVariants)
            {
                bool found = false;
                foreach (var loadedBundle in _loadedAssetBundles)
                {
                    if (loadedBundle.name.Contains(variant))
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Unload(true) also destroys the objects loaded from these bundles. Built-in bundles and
        /// the manifests stay loaded.
        /// </summary>
        public void UnloadAllAssetBundles()
        {
            foreach (AssetBundle assetBundle in _loadedAssetBundles)
            {
                assetBundle.Unload(true);
            }
            _loadedAssetBundles.Clear();
        }

        #endregion
    }
}
