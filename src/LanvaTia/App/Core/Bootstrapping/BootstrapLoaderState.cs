/*
 * Holds the done and new-data flags of the manifest, asset and localization loaders in one object.
 * It is shared through GameData's memory cache under NAME. It also records the last launched app
 * version in PlayerPrefs, to detect the first launch of a new version.
 */
using UnityEngine;
using LanvaTia.App.Core.Data;

namespace LanvaTia.App.Core.Bootstrapping {
    public class BootstrapLoaderState {
        public const string NAME = "BootstrapLoaderState";
        const string KEY_LAST_LAUNCH_VERSION = "last_launch_version";
        
        public class LoaderState {
            public bool isDone;
            public bool haveNewData;

            public void Reset() {
                isDone = false;
                haveNewData = false;
            }
        }

        public LoaderState manifestLoaderState = new LoaderState();
        public LoaderState assetLoaderState = new LoaderState();
        public LoaderState localizationLoaderState = new LoaderState();
        
        
        /// <summary>
        /// Returns null when gameData is null. Otherwise it creates and caches the state on first
        /// use, so every later caller gets the same instance.
        /// </summary>
        public static BootstrapLoaderState GetFromCache(GameData gameData) {
            if (gameData == null) return null;

            var state = gameData.MemCached.Get<BootstrapLoaderState>(NAME, false);

            if (state == null) {
                state = new BootstrapLoaderState();
                gameData.MemCached.Set(NAME, state, int.MaxValue);
            }

            return state;
        }

        /// <summary>
        /// 检查是否新版本的首次启动
        /// </summary>
        /// <returns>true：当前为首次启动；false：当前为非首次启动</returns>
        public static bool IsFirstLaunchNewVersion() {
            // Any difference between the stored version string and the running version counts as a
            // new version's first launch.
            string lastVersion = PlayerPrefs.GetString(KEY_LAST_LAUNCH_VERSION);
            
            return lastVersion != Application.version;
        }

        /// <summary>
        /// 覆盖首次启动版本记录
        /// 启动过程加载了所有最新资源，不需要再次下载
        /// </summary>
        public static void OverrideFirstLaunch()
        {

            // Saving right away makes IsFirstLaunchNewVersion return false from now on, including
            // after a restart.
            PlayerPrefs.SetString(KEY_LAST_LAUNCH_VERSION, Application.version);
            PlayerPrefs.Save();
        }
    }
}
