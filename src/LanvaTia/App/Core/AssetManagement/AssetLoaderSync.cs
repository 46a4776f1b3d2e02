/*
 * Bootstrap step that waits for the server check before play starts and falls back to local
 * bundles when the server fails. ProcessNode configures the AssetManager, loads the local
 * manifest, starts the server check and waits until a callback clears _isWaitingForSync. The flag
 * clears on server success, or after a server failure on a successful local load. A failed local
 * load shows a retry dialog and leaves the wait in place. The callbacks are wired in OnInitialize,
 * which must run before ProcessNode.
 */
using System;
using System.Collections;
using UnityEngine;
using LanvaTia.App.Core.AssetManagement;
using LanvaTia.App.Core.Bootstrapping;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Localization;

namespace LanvaTia.App.Core.AssetManagement
{
    public class AssetLoaderSync : IBootstrapLoader
    {
        private float _progress;
        private bool _isWaitingForSync;
        private int _numRetry;

        private AssetManager _assetManager;
        private GameData _gameData;
        private AppConfig _appConfig;
        private Hearts.UI.GenericDialog.DialogManager _dialogManager;
        private LocalizationManager _localizationManager;
        private GameEventManager _eventManager;
        private Func<IEnumerator, Coroutine> _coroutine;

        public AssetLoaderSync(AssetManager assetManager, GameData gameData, AppConfig appConfig, Hearts.UI.GenericDialog.DialogManager dialogManager,
                            LocalizationManager localizationManager, GameEventManager eventManager, Func<IEnumerator, Coroutine> coroutine)
        {
            _assetManager = assetManager;
            _gameData = gameData;
            _appConfig = appConfig;
            _dialogManager = dialogManager;
            _localizationManager = localizationManager;
            _eventManager = eventManager;
            _coroutine = coroutine;
        }

        #region IBootstrapLoader members
        public void OnInitialize()
        {
            _assetManager.OnLoadFromLocalDone += OnLoadFromLocalDone;
            _assetManager.OnLoadFromServerDone += OnLoadFromServerDone;
            _assetManager.OnUpdateProgress += OnUpdateProgress;
        }

        public IEnumerator ProcessNode()
        {
            _progress = 0f;
            _isWaitingForSync = true;

            AssetManagementData data = _gameData.GetGlobalData<AssetManagementData>();
            _assetManager.SetupConfig(_appConfig.FormatString(data.url), data.activeVariants.ToArray());

            _assetManager.LoadLocalBundleManifest();
            _assetManager.CheckAndUpdateFromServer();

            yield return new WaitWhile(() => _isWaitingForSync);      // Wait sync to check and update asset bundles both Server and Local
            yield return _assetManager.ReloadBuitinAssetBundles();    // Reload built-in asset bundles, preferring downloaded copies over streaming ones
            _dialogManager.GetCreator().ClearPrefab();

            BootstrapLoaderState loaderState = BootstrapLoaderState.GetFromCache(_gameData);
            loaderState.assetLoaderState.isDone = true;
            // Unlike the async loader, this node does not return before the server result, so it
            // reports no new data.
            loaderState.assetLoaderState.haveNewData = false;
            // Tracks the same completion event as the async loader.
            _eventManager.Track(GameEvent.Bootstrap.AssetAsyncLoadComplete);
            _progress = 1f;
        }

        private void OnLoadFromServerDone(bool isSuccess, bool isNewAssetBundle)
        {
            if (isSuccess)
            {
                _isWaitingForSync = false;
            }
            else
            {
                // A server failure falls back to local bundles, and their result then decides the
                // wait through OnLoadFromLocalDone.
                _assetManager.LoadAssetFromLocal();
            }
        }

        private void OnLoadFromLocalDone(bool isSuccess)
        {
            if (isSuccess)
            {
                _isWaitingForSync = false;
            }
            else
            {
                // The wait stays blocked while the dialog is up; only a retry that later succeeds
                // releases it.
                _coroutine(showDialogError());
            }
        }

        private void OnUpdateProgress(float progress)
        {
            _progress = progress;
        }

        private IEnumerator showDialogError()
        {
            // Shows the dialog one second after the failure.
            yield return new WaitForSeconds(1f);

            string errorMessage = _localizationManager.GetString(EnumStringKeys.NO_INTERNET_ERROR);
            string buttonLabel = _localizationManager.GetString(EnumStringKeys.UI_RETRY_BUTTON_LABEL);
            _dialogManager.ShowErrorDialog(errorMessage, OnRetry, buttonLabel);
        }

        private void OnRetry()
        {
            _numRetry = 0;
            _isWaitingForSync = true;
            // The retried result goes through OnLoadFromServerDone again, so another failure falls
            // back to local bundles and can bring the dialog back.
            _assetManager.RetryDownloadFailedBundle();
        }

        public float GetProgress()
        {
            return _progress;
        }

        public void ResetProgress()
        {
            _progress = 0f;
        }
        #endregion
    }
}
