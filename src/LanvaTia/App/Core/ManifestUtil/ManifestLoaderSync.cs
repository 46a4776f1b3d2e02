/*
 * Bootstrap step that blocks until game service initialization succeeds. ProcessNode starts
 * initialization and yields until the success callback clears the wait flag. A first failure
 * retries at once. A second failure waits one second and then shows a localized error dialog whose
 * button starts initialization again, with the retry count reset so the cycle can repeat. On
 * success, proxy settings and prototype data are reapplied from the manifest, and the cached
 * loader state is marked done with no new data.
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
	public class ManifestLoaderSync : IManifestBootstrapLoader, IBootstrapLoader
	{
        public ManifestLoaderSync(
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
			_isWaitForSync = true;

			_progress = 0;
			_numRetry = 0;

			GameServiceInit();

			// Only the success callback clears this flag, so failures keep the coroutine waiting
			// through retries and dialogs.
			yield return new WaitWhile(() => _isWaitForSync);

			_progress = 1;
        }

		private void GameServiceInit()
		{
			_isWaitForSync = true;

			GameService.Instance.Initialize(_gameServiceConfig).Catch((initError) => {
				GameServiceInitError(initError);
				return;
			}).Done((response) => {

				_isWaitForSync = false;

				// Proxy settings are read from the manifest again after initialization, in
				// addition to OnInitialize.
				ConfigProxy();

				AddPrototypeData();
				var loaderState = BootstrapLoaderState.GetFromCache(_gameData);
				loaderState.manifestLoaderState.isDone = true;
				loaderState.manifestLoaderState.haveNewData = false;
				_eventManager.Track(GameEvent.Bootstrap.ManifestAsyncLoadComplete);
			});
		}

		private void GameServiceInitError(Exception error)
		{
			var gsError = DarkMatterErrorService.Instance.error(error);
			// _numRetry is 0 on the first failure and stays 1 on later failures until
			// showDialogError resets it.
			if (_numRetry == 0) {
				_numRetry++;
				GameServiceInit();
			} else if (_numRetry > 0) {
				_coroutine(
					showDialogError()
				);
			}
		}

		private IEnumerator showDialogError()
		{
			yield return new WaitForSeconds(1);
			_numRetry = 0;
			string errorMessage = _localizationManager.GetString(StringKey.LOADING_ERROR);
			string buttonLabel = _localizationManager.GetString(StringKey.LOADING_BTN_ERROR_RETRY);
			_dialogManager.ShowErrorDialog(
				errorMessage, 
				() => { GameServiceInit(); },
				buttonLabel
			);

		}

        public float GetProgress()
        {
            return _progress;
        }
    }
}
