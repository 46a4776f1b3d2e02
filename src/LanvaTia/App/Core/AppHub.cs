/*
 * Runs the app's startup and scene switching, with a PlayMaker state machine on the same object
 * choosing the order of steps. AppHub's public methods each do one step: load localization, load
 * the built-in asset bundles, run the hive bootstrap, load global windows, or load a context
 * scene. Each step reports that it finished through AppHubEventGenerator, which turns it into a
 * named event on that state machine. Context switching is shared state: LoadContext unloads the
 * current scene and loads the next one additively. The new scene's Context then calls
 * ContextInitialized and, once its loading finishes, ContextLoaded. A background refresh of the
 * manifest and bundles writes its results into the BootstrapLoaderState kept in GameData's memory
 * cache, and BootstrapAsyncUpdater reads that state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Jalnodor.Libraries.DarkMatter;
using LanvaTia.App.AssetManagement;
using LanvaTia.App.Core;
using LanvaTia.App.Core.AssetManagement;
using LanvaTia.App.Core.Bootstrapping;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.App.Localization;
using LanvaTia.Util;
using LanvaTia.Widget;
using Zenject;
using UnityEngine;
using UnityEngine.SceneManagement;
using Jalnodor.Libraries.DarkMatter.Nucleus.Hive;

namespace LanvaTia.App.Core{

	[RequireComponent(typeof(AppHub))]
	[RequireComponent(typeof(PlayMakerFSM))]
	public class AppHubEventGenerator : MonoBehaviour{
	    
        /// <summary>
        /// Each method below maps one app milestone to one event name on this state machine, so the
        /// event strings must match the FSM's transitions exactly.
        /// </summary>
        [SerializeField]
		PlayMakerFSM m_PlayMaker;

		public void InitializationComplete(){
			m_PlayMaker.SendEvent ("INITIALIZATION COMPLETE");
		}

		public void LoadInitialContext(){
            // The boot layer is dismissed before the initial-context event is sent, so the FSM
            // sees the two events in this order.
            m_PlayMaker.SendEvent("DISMISS BOOT LAYER");
			m_PlayMaker.SendEvent ("LOAD INITIAL CONTEXT");
		}

        public void BootComplete ()
        {
			m_PlayMaker.SendEvent ("BOOT COMPLETE");
		}

		public void GlobalWindowsLoaded(){
			m_PlayMaker.SendEvent ("GLOBAL WINDOWS LOADED");
		}

		public void ContextRequiresLoader(){
			m_PlayMaker.SendEvent ("CONTEXT REQUIRES LOADER");
		}

		public void ContextLoaded(){
			m_PlayMaker.SendEvent ("CONTEXT LOADED");
		}

		public void LoaderComplete(){
			m_PlayMaker.SendEvent ("LOADER COMPLETE");
		}

		public void LocalizationLoaded(){
			m_PlayMaker.SendEvent ("LOCALIZATION LOADED");
		}

		public void BuiltInAssetBundleLoaded(){
			m_PlayMaker.SendEvent ("BUILT-IN ASSET BUNDLES LOADED");
		}

        public void ManifestLoaded(){
            m_PlayMaker.SendEvent("MANIFEST LOADED");
        }

        public void ApplicationPause(){
            m_PlayMaker.SendEvent("APPLICATION PAUSE");
        }

        public void ApplicationResume(){
            m_PlayMaker.SendEvent("APPLICATION RESUME");
        }

    }
    
    /// <summary>
    /// The serialized lists and windows are set in the inspector, and the [Inject] fields come from
    /// the Zenject container. The current-context fields change only through LoadContext,
    /// UnloadedCurrentContext and ContextInitialized.
    /// </summary>
    public class AppHub: MonoBehaviour {

		[Inject]
		AppHubEventGenerator m_AppHubEventGenerator = null;
        
        [SerializeField]
        ScreenManagement.UIScreenManager m_UIScreenManager;

        [SerializeField]
        List<ContextData> m_ContextDataList;

        [SerializeField]
        List<GlobalWindowData> m_GlobalWindowDataList;

        [SerializeField]
        ContextData m_InitialContext;

        [SerializeField]
        UIWindow m_LoadingScreenWindow;

        [SerializeField]
        UIWindow m_ErrorDialogWindow;

        [SerializeField]
        LanvaTia.Console.DebugConsole m_DebugConsole;

		LoadingScreen m_LoadingScreen;

        [SerializeField]
        [Inject]
        readonly ZenjectSceneLoader m_SceneLoader;

        [Inject]
        Logger m_Logger;
        
        [Inject]
        HiveManager m_HiveManager;

        public List<ContextData> contextDataList{
            get{ return m_ContextDataList; }
        }

        [Inject]
        ScreenManagement.GlobalWindowManager m_GlobalWindowManager;

        [Inject]
        DiContainer m_DIContainer;

        [Inject]
        GameSystemManager m_GameSystemManager;

        [Inject]
        LocalizationManager _localizationManager;

        [Inject]
        Jalnodor.Libraries.DarkMatter.Manifest _manifest;

        [Inject]
        AssetManager _assetManager;

        [Inject]
        GameEventManager _eventManager;

        [Inject]
        GameData _gameData;

        [Inject]
        AppConfig m_AppConfig;
        
        public ContextData currentApplicationScreenData {
            get {
                return m_CurrentContextData;
            }
        }

        public Context currentApplicationScreen {
            get {
                return m_CurrentContext;
            }
        }

        Context m_CurrentContext;
        
        ContextData m_CurrentContextData;

        /// <summary>
        /// Holds the showLoadingScreen argument of the latest LoadContext call.
        /// </summary>
        bool m_ShowLoadScreen;

        /// <summary>
        /// Set at initialization, at the end of each bootstrap and at each silent fetch.
        /// IsNeedFetchNewData measures elapsed time from this stamp.
        /// </summary>
        double m_LastBootTime;

        void Start() {

            TrackConnection();
        }

        void TrackConnection()
        {
            // The initial callback and the change callback send the same event, with different
            // labels, so analytics can tell the status at launch from later switches.
            Action<bool> connectedInitialCb = delegate(bool has)
            {
                if (has)
                {
                    _eventManager.Track(GameEvent.Bootstrap.ConnectionStatusChange, "initial online");
                }
                else
                {
                    _eventManager.Track(GameEvent.Bootstrap.ConnectionStatusChange, "initial offline");
                }
            };

            Action<bool> connectedChangedCb = delegate(bool has)
            {
                if (has)
                {
                    _eventManager.Track(GameEvent.Bootstrap.ConnectionStatusChange, "switch online");
                }
                else
                {
                    _eventManager.Track(GameEvent.Bootstrap.ConnectionStatusChange, "switch offline");
                }
            };
            StartCoroutine(CheckConnection(connectedInitialCb, connectedChangedCb));
        }

        /// <summary>
        /// Waits one second, reports the reachability seen then through onInit, and then polls
        /// every two seconds. onChanged fires only when the status differs from the last one
        /// reported. Example: offline at the first check gives "initial offline"; a later poll that
        /// sees a network gives "switch online", and further online polls send nothing. The loop
        /// ends only when the coroutine is stopped.
        /// </summary>
        IEnumerator CheckConnection(Action<bool> onInit, Action<bool> onChanged){

            yield return new WaitForSeconds(1f);

            bool laststatus = Application.internetReachability != NetworkReachability.NotReachable;

            if (onInit != null)
            {
                onInit(laststatus);
            }

            while (true)
            {
                yield return new WaitForSeconds(2f);
                bool current = Application.internetReachability != NetworkReachability.NotReachable;

                if(laststatus != current)
                {
                    laststatus = current;
                    if (onChanged != null)
                    {
                        onChanged(laststatus);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the FSM's DEBUG flag, stamps the boot time and tells the FSM that initialization
        /// is complete.
        /// </summary>
        void Initialize(){
            GetComponent<PlayMakerFSM>().FsmVariables.GetFsmBool("DEBUG").Value = false;

            m_LastBootTime = DateTimeExtension.TimeSinceEpoch();

            m_AppHubEventGenerator.InitializationComplete();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                m_AppHubEventGenerator.ApplicationPause();
            }
            else
            {
                m_AppHubEventGenerator.ApplicationResume();
            }
        }

        public void StartLoadLocalizationData()
        {
            StartCoroutine(LoadLocalizationData());
        }

        IEnumerator LoadLocalizationData()
        {
            string filePath = Path.Combine(Application.streamingAssetsPath, "DefaultLocalizationData.json");
            string content;

            // On platforms where the streaming-assets path is a URL rather than a file path,
            // File.ReadAllText cannot read it, so the file is fetched with WWW instead.
            if (filePath.Contains("://"))
            {
                var w = new WWW(filePath);
                yield return w;
                content = w.text; 
            }
            else
                content = System.IO.File.ReadAllText(filePath);

            var localizationData = TinyJSON.JSON.Load(content).Make<LocalizationData>();

            LoadLocalLocalization(localizationData);
        }

        /// <summary>
        /// Loads the local localization data and notifies listeners when complete.
        /// </summary>
        /// <param name="localizationData">Local localization data.</param>
        public void LoadLocalLocalization(LocalizationData localizationData)
        {
            // Each language URL is passed through AppConfig.FormatString before the manager gets
            // the data, so the placeholders that method fills are resolved first.
            LocalizationServerData data = new LocalizationServerData();
            data.languages = localizationData.languages;

            // format url
            for (int i = 0; i < data.languages.Count; i++)
            {
                data.languages[i].url = m_AppConfig.FormatString(data.languages[i].url);
            }
            
            // The handler is subscribed before the load starts so a completion raised during the
            // call is not missed. The handler removes itself, so repeated calls do not stack
            // notifications.
            _localizationManager.OnLoadLocalDone += OnLoadLocalLocalizationDone;
            _localizationManager.SetServerData(data);
            _localizationManager.LoadFromLocalOrDefault();
        }

        void OnLoadLocalLocalizationDone()
        {
            _localizationManager.OnLoadLocalDone -= OnLoadLocalLocalizationDone;
            m_AppHubEventGenerator.LocalizationLoaded();
        }

        public void LoadBuiltInAssetBundles(){
            
            _assetManager.OnLoadBuiltInDone += OnLoadBuiltInAssetBundlesDone;

            // The first launch of a new app version loads the bundles with Streaming priority; any
            // other launch uses Local priority.
            if (BootstrapLoaderState.IsFirstLaunchNewVersion())
            {
                StartCoroutine(_assetManager.LoadBuiltInAssetBundles(AssetManager.AssetLoadPriority.Streaming));
            }
            else
            {
                StartCoroutine(_assetManager.LoadBuiltInAssetBundles(AssetManager.AssetLoadPriority.Local));
            }
        }

        void OnLoadBuiltInAssetBundlesDone()
        {
            m_AppHubEventGenerator.BuiltInAssetBundleLoaded();
        }

        /// <summary>
        /// Subscribes to the hive's progress and completion, then starts the process.
        /// </summary>
        public void BeginBootstrapping(){

            // Does nothing if no HiveManager was injected. Both handlers are removed again in
            // OnBootstrappingComplete, so each start pairs one subscribe with one unsubscribe.
            if (m_HiveManager != null) {

                m_Logger.LogMessage ("Bootstrap process beginning.", string.Empty);

                m_HiveManager.onInitializationComplete += OnBootstrappingComplete;
                m_HiveManager.onProcessProgressUpdated += OnProcessProgressUpdate;
                m_HiveManager.Initialize();
            }
        }

        /// <summary>
        /// Same subscription as BeginBootstrapping, but it resumes the hive through
        /// RetryQueue(false) instead of starting it again.
        /// </summary>
        public void RebootBootstraping()
        {
            if (m_HiveManager != null)
            {
                m_HiveManager.onInitializationComplete += OnBootstrappingComplete;
                m_HiveManager.onProcessProgressUpdated += this.OnProcessProgressUpdate;
                m_HiveManager.RetryQueue(false);
            }
        }

        void OnProcessProgressUpdate(float progress){
            
            // Progress goes only to a LoadingScreen cached by ShowLoadingScreen; until then
            // updates are dropped.
            if (m_LoadingScreen != null) {
                // Update progress bar
                m_LoadingScreen.UpdateProgress (progress);
            }
        }
        
        public void LoadInitialContext(){
            LoadContext (m_InitialContext);
        }

        /// <summary>
        /// Unsubscribes first, so a later RebootBootstraping starts from a clean set of handlers.
        /// It then records the launch time that IsNeedFetchNewData measures from.
        /// </summary>
        void OnBootstrappingComplete(){
            
            m_HiveManager.onInitializationComplete -= OnBootstrappingComplete;
            m_HiveManager.onProcessProgressUpdated -= OnProcessProgressUpdate;

            m_Logger.LogMessage ("Bootstrap process complete.", string.Empty);

            _eventManager.Track(GameEvent.Bootstrap.DarkMatterBootComplete, null);
            _eventManager.Track(GameEvent.Session.New_Session, null);

            // record launch time
            m_LastBootTime = DateTimeExtension.TimeSinceEpoch();

            m_AppHubEventGenerator.BootComplete();
        }
        
        ErrorDialogRetryDelegate m_ErrorDialogRetryDelegate;

        /// <summary>
        /// Stores the retry callback, sets the message and wires the retry button to
        /// ErrorDialogRetried before showing the window.
        /// </summary>
        public void ShowErrorDialog (string errorMessage, ErrorDialogRetryDelegate retryDelegate)
        {
            m_ErrorDialogRetryDelegate = retryDelegate;
            this.m_ErrorDialogWindow.GetComponent<ErrorDialog> ().errorText.text = errorMessage;
            this.m_ErrorDialogWindow.GetComponent<ErrorDialog> ().retryButton.onClick.AddListener (() => {
                ErrorDialogRetried ();
            });
            m_UIScreenManager.PresentWindow (m_ErrorDialogWindow);
        }

        /// <summary>
        /// Clears the button's listeners and removes the window before calling the stored callback,
        /// so the callback can show a new error dialog without old listeners firing.
        /// </summary>
        public void ErrorDialogRetried(){
            this.m_ErrorDialogWindow.GetComponent<ErrorDialog> ().retryButton.onClick.RemoveAllListeners ();
            this.m_ErrorDialogWindow.Remove ();
            if (m_ErrorDialogRetryDelegate != null) {
                m_ErrorDialogRetryDelegate ();
            }
        }

        void ShowDebugConsole() {
            m_DebugConsole.gameObject.SetActive(true);
        }

        public bool IsNeedFetchNewData()
        {
            // expireDataTime is in minutes, so it is converted to seconds. With the default of 15,
            // this returns true once 900 or more seconds have passed since m_LastBootTime.
            double expireSeconds = _gameData.GetGlobalData<BootstrapConfig>().expireDataTime * 60f;
            double now = DateTimeExtension.TimeSinceEpoch();

            return (now - m_LastBootTime) >= expireSeconds;
        }

        // background task to fetch manifest and asset bundles data
        // when complete, raise result
        public void SilentFetchData()
        {
            // Only the asset and manifest loader states are reset here; the localization state
            // keeps its values.
            BootstrapLoaderState state = BootstrapLoaderState.GetFromCache(_gameData);
            state.assetLoaderState.Reset();
            state.manifestLoaderState.Reset();

            _assetManager.OnLoadFromServerDone += OnAssetLoadFromServerDone;
            // The manifest check and the asset update run at the same time. Each completion
            // handler marks its own loader state as done and sends a tracking event.
            _manifest.CheckForUpdate().Done(response =>
            {
                OnManifestLoadFromServerDone(response.success);
            });
            _assetManager.CheckAndUpdateFromServer();

            // The timestamp is taken when the fetch starts, not when it ends, so
            // IsNeedFetchNewData stays false for a full expiry period even while this fetch is
            // still running.
            m_LastBootTime = DateTimeExtension.TimeSinceEpoch();
        }

        void OnManifestLoadFromServerDone(bool manifestChanged)
        {
            BootstrapLoaderState state = BootstrapLoaderState.GetFromCache(_gameData);
            state.manifestLoaderState.isDone = true;
            // Stores the response's success flag as this loader's haveNewData.
            state.manifestLoaderState.haveNewData = manifestChanged;

            _eventManager.Track(GameEvent.Bootstrap.ManifestAsyncLoadComplete, null);
        }

        void OnAssetLoadFromServerDone(bool isSuccess, bool isNewAssetBundle)
        {
            _assetManager.OnLoadFromServerDone -= OnAssetLoadFromServerDone;

            BootstrapLoaderState state = BootstrapLoaderState.GetFromCache(_gameData);
            state.assetLoaderState.isDone = true;
            state.assetLoaderState.haveNewData = isNewAssetBundle;

            // This tracked event, like the manifest one, is what BootstrapAsyncUpdater listens for
            // to decide whether to offer a reboot.
            _eventManager.Track(GameEvent.Bootstrap.AssetAsyncLoadComplete, null);
        }

        void ShowLoadingScreen()
        {
            m_LoadingScreen = m_LoadingScreenWindow.GetComponent<LoadingScreen>();
            m_UIScreenManager.PresentWindow(m_LoadingScreenWindow);
        }

        public void LoadGlobalWindows(){
            m_GlobalWindowManager.LoadGlobalWindows (m_GlobalWindowDataList);
        }

        /// <summary>
        /// The order matters: UnloadedCurrentContext clears m_CurrentContextData, so the new data
        /// must be assigned after it. The scene's Zenject container is created in Child mode under
        /// the scene loader's container.
        /// </summary>
        public void LoadContext(ContextData anApplicationScreenData, bool showLoadingScreen = false){
            
            UnloadedCurrentContext ();

            m_SceneLoader.LoadSceneAdditive (anApplicationScreenData.sceneName, LoadSceneContainerMode.Child);
            
            m_CurrentContextData = anApplicationScreenData;

            m_ShowLoadScreen = showLoadingScreen;

            // The flag only sends an extra FSM event; the loader window itself is not opened here.
            if (m_ShowLoadScreen) {
               m_AppHubEventGenerator.ContextRequiresLoader ();
            }
        }

		/// <summary>
		/// Waits until the end of the frame before the asynchronous scene unload starts.
		/// </summary>
		IEnumerator UnloadSceneAtEndOfFrameYeild( string sceneName ) {
			yield return new WaitForEndOfFrame();
			UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync( sceneName );
		}

        /// <summary>
        /// Game systems hear about the unload before the context itself does. The scene name is
        /// passed to the coroutine now, because both fields are cleared right after. Nothing
        /// happens when no context is current.
        /// </summary>
        void UnloadedCurrentContext(){
            if (m_CurrentContext != null) {
                
                // System will OnContextUnloaded first and OnContextDestroyed later
                m_GameSystemManager.OnContextUnloaded(m_CurrentContext);

                // do something before context destroy
                m_CurrentContext.OnContextUnloaded();

                if (m_CurrentContextData != null) {
                    StartCoroutine(UnloadSceneAtEndOfFrameYeild(m_CurrentContextData.sceneName));
                }
                
                m_CurrentContextData = null;
                m_CurrentContext = null;
            }
        }
        
        /// <summary>
        /// Called from a Context's Start in the newly loaded scene. It passes the context the
        /// loading screen, if a loading window is set, and ContextLoaded as its completion
        /// callback.
        /// </summary>
        public void ContextInitialized(Context context){
            
            m_CurrentContext = context;
            m_CurrentContext.OnContextInitialize(m_LoadingScreenWindow != null ? m_LoadingScreenWindow.GetComponent<LoadingScreen>() : null, ContextLoaded);
        }
        
        /// <summary>
        /// The context is told first, then the game systems (AudioManager, for example, applies
        /// saved settings here), and the FSM last.
        /// </summary>
        void ContextLoaded(){
			m_CurrentContext.OnContextLoaded ();
			m_GameSystemManager.OnContextLoaded (m_CurrentContext);
			m_AppHubEventGenerator.ContextLoaded ();
		}

        public void ClearScreenDataList()
        {
            m_ContextDataList.Clear();
            m_GlobalWindowDataList.Clear();
        }

        public void BuildScreenDataLists(AppConfig appConfig){
        }
        
        /// <summary>
        /// Linear search that returns the first entry whose scene matches, skipping null entries;
        /// it returns null when there is no match.
        /// </summary>
        public ContextData GetApplicationContextDataForScene(Scene scene){
            
            foreach (ContextData data in contextDataList) {
                if (data != null && data.GetScene() == scene) {
                    return data;
                }
            }
            return null;
        }

        public GlobalWindowData GetWindowSceneDataForScene(Scene scene)
        {
            foreach (GlobalWindowData data in m_GlobalWindowDataList)
            {
                if (data != null && data.GetScene() == scene)
                {
                    return data;
                }
            }
            return null;
        }
    }
}
