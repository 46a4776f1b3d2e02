/*
 * Decides whether new downloads need an app reboot and, if so, shows a one-button dialog that
 * triggers it. It listens for the completion events of the asset, manifest and localization
 * loaders. After each one, it checks the shared BootstrapLoaderState and, when a reboot is due,
 * sends SHOW_REBOOT_POPUP to its PlayMaker FSM. The dialog's button resets the asset loader state
 * and sends REBOOT.
 */
using Hearts.UI.GenericDialog;
using UnityEngine;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Sound;
using LanvaTia.App.Localization;
using Zenject;

namespace LanvaTia.App.Core.Bootstrapping {
    public class BootstrapAsyncUpdater : MonoBehaviour, IGameEventHandler {
        const string FSM_EVENT_REBOOT = "REBOOT"; // reboot the app
        const string FSM_EVENT_SHOW_REBOOT_POPUP = "SHOW_REBOOT_POPUP"; // show the reboot popup
        
        [Inject]
        GameData _gameData;

        [Inject]
        LanvaTia.App.Core.AssetManagement.AssetManager _assetManager;

        [Inject]
        DialogManager _dialogManager;

        [Inject]
        LocalizationManager _localizationManager;

        [Inject]
        GameEventManager _eventManager;

        [Inject]
        private AudioManager _audioManager;

        /// <summary>
        /// Stops a second dialog from opening while one is already on screen; it is cleared when
        /// the button is pressed.
        /// </summary>
        bool _isShowingRebootDialog;

        void Start() {
            _isShowingRebootDialog = false;
            _eventManager.AddListener(this);
        }

        void OnDestroy() {
            _eventManager.RemoveListener(this);
        }

        public void HandleEvent(int eventId, object data) {
            switch (eventId) {
                // The completion events of the asset, manifest and localization loaders.
                case GameEvent.Bootstrap.AssetAsyncLoadComplete:
                case GameEvent.Bootstrap.ManifestAsyncLoadComplete:
                case GameEvent.Bootstrap.LocalizationAsyncLoadComplete: 
                    if (IsNeedReboot()) {
                        GetComponent<PlayMakerFSM>().SendEvent(FSM_EVENT_SHOW_REBOOT_POPUP);
                    }
                    break;
            }
        }

        public bool IsNeedReboot() {
            // The state is read without being created, so before any loader has written to it this
            // returns false.
            var state = _gameData.MemCached.Get<BootstrapLoaderState>(BootstrapLoaderState.NAME, false);
            if (state == null) return false;

            // No decision is made until all three loaders report done, however many completion
            // events arrive first.
            bool isCompleteUpdate = state.assetLoaderState.isDone &&
                                    state.manifestLoaderState.isDone &&
                                    state.localizationLoaderState.isDone;

            if (!isCompleteUpdate) return false;

            var assetConfig = _gameData.GetGlobalData<AssetManagementData>();
            bool activeOk = _assetManager.IsActiveVariantsLoaded(assetConfig.activeVariants.ToArray());
            // Only the asset loader's new-data flag counts; new manifest or localization data
            // alone does not cause a reboot. Example: all three done, haveNewData false, active
            // variants not loaded and forceVariantSwap true gives true.
            bool shouldReboot = state.assetLoaderState.haveNewData;
            shouldReboot |= !activeOk && assetConfig.forceVariantSwap;

            return shouldReboot;
        }

        public void ShowRebootPopup() {
            if (_isShowingRebootDialog) return;
            _isShowingRebootDialog = true;

            string content = _localizationManager.GetString(1326291300);
            string btnContent = _localizationManager.GetString(-1310018874);
            _dialogManager.ShowMessageDialog(content, OnBtnReboot, btnContent, true);
        }

        void OnBtnReboot() {
            _isShowingRebootDialog = false;

            var state = _gameData.MemCached.Get<BootstrapLoaderState>(BootstrapLoaderState.NAME, false);
            // Only the asset state is reset, so a later asset completion is needed before
            // IsNeedReboot can return true again.
            state.assetLoaderState.Reset();

            GetComponent<PlayMakerFSM>().SendEvent(FSM_EVENT_REBOOT);
        }
    }
}
