/*
 * Runs manifest loading as a bootstrap node by choosing one of two loaders and handing its work to
 * it. PreInitialize first pre-initializes the GameService and Manifest singletons, then builds the
 * service configuration, and only then builds the loader, because the loader takes that
 * configuration. Both loader types get the same injected services and this object's
 * StartCoroutine. ProcessNode and processProgress forward to that loader, so PreInitialize must
 * run before either of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

using Jalnodor.Libraries.DarkMatter;
using Jalnodor.Libraries.GameServer;

using LanvaTia.App.Core;
using LanvaTia.App.Core.Bootstrapping;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.ManifestUtil;
using LanvaTia.App.Core.Event;

using Hearts.UI.GenericDialog;
using LanvaTia.App.Localization;

namespace Jalnodor.Libraries.DarkMatter
{
    [Serializable]
    [CreateAssetMenu(menuName = "Managers/Bootstrapping/GameServiceNode", fileName = "GameServiceNode")]
    public class GameServiceNodeExtension : GameServiceNode
    {

        [Inject]
        private Manifest _manifest;

        [Inject]
        private GameData _gameData;

        [Inject]
        private GameEventManager _eventManager;

        [Inject]
        private DialogManager _dialogManager;

        [Inject]
        private LocalizationManager _localizationManager;

        /// <summary>
        /// Assigned only in PreInitialize; it stays null until then.
        /// </summary>
        private IBootstrapLoader _loader;

        /// <summary>
        /// Filled by CreateDefaultServiceConfig and passed to whichever loader is built.
        /// </summary>
        private GameServiceConfiguration _gameServiceConfig;

        public override float processProgress
        {
            get
            {
                return _loader.GetProgress();
            }
        }

        public override void PreInitialize()
        {
            GameService.Instance.PreInitialize();
            Manifest.Instance.PreInitialize();

            // Must come before the loader is built, or the loader would receive a null
            // configuration.
            CreateDefaultServiceConfig();

            var lbIsFirstLaunchNewVersion = BootstrapLoaderState.IsFirstLaunchNewVersion();
            var loBootstrapConfig = _manifest.GetValue<BootstrapConfig>();
            // The async loader is used only when all four conditions hold: a BootstrapConfig
            // exists, it asks for Async, this is not the first launch of a new version, and a
            // manifest is already present. In every other case, including a missing
            // BootstrapConfig, the sync loader is used.
            if (loBootstrapConfig != null && loBootstrapConfig.manifestLoadingType == BootstrapLoadingType.Async && !lbIsFirstLaunchNewVersion && _manifest.hasManifest)
            {
                _loader = new ManifestLoaderAsync(
                    _manifest,
                    _gameServiceConfig,
                    _gameData,
                    _eventManager,
                    _dialogManager,
                    _localizationManager,
                    StartCoroutine
                );
            }
            else
            {
                _loader = new ManifestLoaderSync(
                    _manifest,
                    _gameServiceConfig,
                    _gameData,
                    _eventManager,
                    _dialogManager,
                    _localizationManager,
                    StartCoroutine
                );
            }
                

            // Called on whichever loader was picked, so both kinds are initialized in the same
            // way.
            _loader.OnInitialize();
        }

        public override IEnumerator ProcessNode(bool isRetry)
        {
            // isRetry is not passed on, so a retry runs the loader's ProcessNode the same way as
            // the first attempt.
            yield return _loader.ProcessNode();
        }

        private void CreateDefaultServiceConfig()
        {
            // Debug.isDebugBuild is true in the editor and in development builds, which get the
            // staging host; other builds get the other set.
            if (Debug.isDebugBuild)
            {
                _gameServiceConfig = new GameServiceConfiguration(
                    "YOUR_GAME_ID",
                    "YOUR_STAGING_API_KEY",
                    "https://v5-api-staging.gameserver.example",
                    "YOUR_STAGING_API_SECRET",
                    "YOUR_STAGING_SIGNING_KEY",
                    new string[] { "0.5", "1.0", "3.0" }
                );
            }
            else
            {
                _gameServiceConfig = new GameServiceConfiguration(
                    "YOUR_GAME_ID",
                    "YOUR_API_KEY",
                    "https://v5-api.gameserver.example",
                    "YOUR_API_SECRET",
                    "YOUR_SIGNING_KEY",
                    new string[] { "0.5", "1.0", "3.0" }
                );
            }
        }

        public override Type[] typeDependencies
        {
            get
            {
                // Declares DarkMatterNode as the node this one depends on.
                return new Type[] { typeof(DarkMatterNode) };
            }
        }
    }
}
