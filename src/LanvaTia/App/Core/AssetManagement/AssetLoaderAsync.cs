/*
 * Bootstrap step that starts play from bundles on disk first and lets the server update finish
 * later when it can. ProcessNode configures the AssetManager, loads local bundles, reloads
 * built-in bundles, then starts the server check, and it blocks on the server only if the local
 * load failed. The AssetManager callbacks subscribed in OnInitialize set the shared flags
 * _isWaitingForSync and _isLoadLocalSuccess that ProcessNode polls, so OnInitialize must run first
 * or the waits never end. A server failure gets one automatic retry, then an error dialog whose
 * button retries again.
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
    public class AssetLoaderAsync : IBootstrapLoader
    {
        private float _progress;
        private bool _isLoadLocalSuccess;
        private bool _isWaitingForSync;
        /// <summary>
        /// Counts automatic retries since the last dialog retry; 0 means the next server failure is
        /// retried silently.
        /// </summary>
        private int _numRetry;

        private AssetManager _assetManager;
        private GameData _gameData;
        private AppConfig _appConfig;
        private Hearts.UI.GenericDialog.DialogManager _dialogManager;
        private LocalizationManager _localizationManager;
        private GameEventManager _eventManager;
        /// <summary>
        /// Starts coroutines for this class, which is used here to run the delayed error dialog.
        /// </summary>
        private Func<IEnumerator, Coroutine> _coroutine;

        public AssetLoaderAsync(AssetManager assetManager, GameData gameData, AppConfig appConfig, Hearts.UI.GenericDialog.DialogManager dialogManager,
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
            // Resets every flag so each run of the node starts from the same state.
            _progress = 0f;
            _isWaitingForSync = true;
            _isLoadLocalSuccess = false;
            _numRetry = 0;

            AssetManagementData data = _gameData.GetGlobalData<AssetManagementData>();
            _assetManager.SetupConfig(_appConfig.FormatString(data.url), data.activeVariants.ToArray());

            _assetManager.LoadAssetFromLocal();
            yield return new WaitWhile(() => _isWaitingForSync);     // Ensure LoadAssetFromLocal complete

            yield return _assetManager.ReloadBuitinAssetBundles();
            _dialogManager.GetCreator().ClearPrefab();

            _assetManager.CheckAndUpdateFromServer();

            if (!_isLoadLocalSuccess)      // Wait sync when download enough asset bundles for gameplay
            {
                _isWaitingForSync = true;
                // Released only when OnLoadFromServerDone reports success, because it sets the
                // flag to the negation of isSuccess.
                yield return new WaitWhile(() => _isWaitingForSync);
            }

            _progress = 1f;
        }

        private void OnLoadFromServerDone(bool isSuccess, bool isNewAssetBundle)
        {
            // While a wait is active, a failure keeps it blocked and a success releases it.
            _isWaitingForSync = !isSuccess;

            if (!isSuccess)
            {
                // On the first failure it retries quietly; on the second it shows the dialog only
                // when no local bundles loaded, and when they did load the failure gets no dialog.
                if (_numRetry == 0)
                {
                    _numRetry++;
                    _assetManager.RetryDownloadFailedBundle();
                }
                else if (_numRetry > 0 && !_isLoadLocalSuccess)
                {
                    _coroutine(showDialogError());
                }
            }
            else
            {
                BootstrapLoaderState loaderState = BootstrapLoaderState.GetFromCache(_gameData);
                loaderState.assetLoaderState.isDone = true;
                // New data counts only when the node already returned on local bundles: local
                // success with a new bundle gives true, and a failed local load gives false
                // because the node waited for this result.
                loaderState.assetLoaderState.haveNewData = isNewAssetBundle && _isLoadLocalSuccess;
                _eventManager.Track(GameEvent.Bootstrap.AssetAsyncLoadComplete);
            }
        }

        private void OnLoadFromLocalDone(bool isSuccess)
        {
            _isLoadLocalSuccess = isSuccess;
            _isWaitingForSync = false;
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
            // Resetting the count gives the next failure another silent retry before the dialog
            // appears again.
            _numRetry = 0;
            // Keeps ProcessNode blocked until the retried download reports its result.
            _isWaitingForSync = true;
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
