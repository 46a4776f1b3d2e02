/*
 * Bootstrap node that runs the asset-loading step through one of two loader implementations. The
 * loader is built once, on the first ProcessNode call. An async loader is chosen only when the
 * BootstrapConfig in GameData asks for Async and this is not the first launch of a new version. In
 * every other case, including a missing config, the sync loader is used. Progress and processing
 * are handed to that loader.
 */
using System;
using System.Collections;
using Jalnodor.Libraries.DarkMatter.Nucleus.Hive;
using UnityEngine;
using Zenject;
using Hearts.UI.GenericDialog;
using LanvaTia.App.AssetManagement;
using LanvaTia.App.Core.Bootstrapping;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Localization;
using System.Collections.Generic;

namespace LanvaTia.App.Core.AssetManagement
{
    [Serializable]
    [CreateAssetMenu(menuName = "Managers/Bootstrapping/AssetManagementNode",
        fileName = "AssetManagementNode")]
    public class AssetManagementNode : HiveDrone
    {                
        /// <summary>
        /// These fields are filled by Zenject injection. Most are passed straight into the loader's
        /// constructor.
        /// </summary>
        [Inject] AssetManager _assetManager;
        [Inject] GameData _gameData;
        [Inject] AppConfig _appConfig;
        [Inject] DialogManager _dialogManager;
        [Inject] LocalizationManager _localizationManager;
        [Inject] GameEventManager _eventManager;
        [Inject] ResourceLoader _resourceLoader;

        /// <summary>
        /// Stays null until LazyCreateLoader runs, so processProgress reports 0 until then.
        /// </summary>
        IBootstrapLoader _loader;
        
        public override float processWeight
        {
            get { return 10f; }
        }

        public override void PreInitialize()
        {
        }

        public override IEnumerator ProcessNode(bool isRetry)
        {
            LazyCreateLoader();
            // Resource packs are released before the downloaded bundles are unloaded.
            if (isRetry)
            {
                _resourceLoader.UnloadAllResourcePack();
                // 若重试需要把已下载的资源释放一次.
                _assetManager.UnloadAllAssetBundles();
            }
            yield return _loader.ProcessNode();
        }

        void LazyCreateLoader()
        {
            if (_loader != null)
            {
                return;
            }

            var isFirstLaunchNewVersion = BootstrapLoaderState.IsFirstLaunchNewVersion();
            var bootstrapConfig = _gameData.GetGlobalData<BootstrapConfig>();
            
            if (bootstrapConfig != null
                && bootstrapConfig.assetBundleLoadingType == BootstrapLoadingType.Async
                && !isFirstLaunchNewVersion)
            {
                _loader = new AssetLoaderAsync(_assetManager, _gameData, _appConfig, _dialogManager, _localizationManager, _eventManager, StartCoroutine);
            }
            else
            {
                _loader = new AssetLoaderSync(_assetManager, _gameData, _appConfig, _dialogManager, _localizationManager, _eventManager, StartCoroutine);
            }
            // OnInitialize runs only once, because later calls return early at the null check.
            _loader.OnInitialize();
        }

        public override float processProgress
        {
            get { return _loader != null ? _loader.GetProgress() : 0f; }
        }

        public override Type[] typeDependencies
        {
            get
            {
                // GameDataLoadingNode is declared here because LazyCreateLoader reads
                // BootstrapConfig from GameData.
                return new Type[]{typeof(GameDataLoadingNode)};
            }
        }
    }

}
