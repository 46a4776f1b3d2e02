/*
 * Bootstrap step that starts game service initialization without waiting for it. OnInitialize
 * applies the manifest proxy settings. ProcessNode copies the current manifest into game data,
 * sends the initialization request and reports full progress at once. When the request answers,
 * the callback refreshes prototype data on success, records completion and whether new data
 * arrived in the cached loader state, and then tracks the async completion event.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Jalnodor.Libraries.DarkMatter;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Bootstrapping;
using Hearts.UI.GenericDialog;
using LanvaTia.App.Localization;

namespace LanvaTia.App.Core.ManifestUtil
{
	public class ManifestLoaderAsync : IManifestBootstrapLoader, IBootstrapLoader
	{
        public ManifestLoaderAsync(
            Manifest manifest,
            GameServiceConfiguration gameServiceConfig,
            GameData gameData, 
            GameEventManager eventManager,
            DialogManager dialogManager,
            LocalizationManager localizationManager,
            Func<IEnumerator, Coroutine> coroutine
        )
        {
            _manifest = manifest;
            _gameServiceConfig = gameServiceConfig;
			_gameData = gameData;
			_eventManager = eventManager;
			_dialogManager = dialogManager;
			_localizationManager = localizationManager;
			_coroutine = coroutine;
		}

		public void OnInitialize()
		{
			ConfigProxy();
		}

		public IEnumerator ProcessNode()
		{
			// Copies the manifest as it stands now; the callback copies it again on success and
			// then clears default data.
			AddPrototypeData();

			GameService.Instance.Initialize(_gameServiceConfig).Done((response) => {
				if (response.success) {
					AddPrototypeData();
					_gameData.ClearDefaultData();
				}
				GameServiceInitDone(response.success);
				return;
			});

			// Progress reaches 1 before the callback runs, so completion is signalled only through
			// the loader state and the tracked event.
			_progress = 1;
            yield break;
        }

		private void GameServiceInitDone(bool manifestChanged)
		{
			var loaderState = BootstrapLoaderState.GetFromCache(_gameData);
			loaderState.manifestLoaderState.isDone = true;
			loaderState.manifestLoaderState.haveNewData = manifestChanged;
			_eventManager.Track(GameEvent.Bootstrap.ManifestAsyncLoadComplete);
		}

        public float GetProgress()
        {
            return _progress;
        }
    }
}
