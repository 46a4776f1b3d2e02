using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Jalnodor.Libraries.DarkMatter;
using Jalnodor.Libraries.DarkMatter.Ads;
using Jalnodor.Libraries.DarkMatter.Nucleus.Hive;
using LanvaTia.App.AssetManagement;
using LanvaTia.App.Core;
using LanvaTia.App.Core.Analytic;
using LanvaTia.App.Core.AssetManagement;
using LanvaTia.App.Core.Bootstrapping;
using LanvaTia.App.Core.Config;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.App.Core.Sound;
using LanvaTia.App.Localization;
using LanvaTia.Console;
using LanvaTia.Widget;
using Hearts.UI.GenericDialog;
using Nucleus.Hive;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using static Host.SceneBuilder;
using Logger = LanvaTia.App.Core.Logger;

namespace Host.Scenes
{
    /// <summary>
    /// The boot scene: AppHub with its graph, the installers, the game systems, the Hive with its
    /// drones, the screen (window stack, global window manager) and the boot windows (loading
    /// screen, error dialog).
    /// </summary>
    public static class BootScene
    {
        public const string Name = "Boot";

        public static void Register(GameHost host)
        {
            SceneManager.Register(Name, scene => Build());
        }

        static void Build()
        {
            AppConfig appConfig = ScriptableObject.CreateInstance<AppConfig>();
            appConfig.serverUrl = new Uri(Application.streamingAssetsPath).AbsoluteUri;
            GameSettings settings = ScriptableObject.CreateInstance<GameSettings>();
            settings.appConfig = appConfig;
            settings.assetConfig = ScriptableObject.CreateInstance<AssetConfig>();

            Camera camera = Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            Add<EventSystem>("EventSystem");

            GameObject canvas = Obj("MainCanvas");
            canvas.AddComponent<Canvas>();
            MainCanvas mainCanvas = canvas.AddComponent<MainCanvas>();
            UIWindowStack windowStack = Add<UIWindowStack>("WindowStack", canvas);
            GlobalWindowManager globalWindows = WindowContainer("GlobalWindowManager", canvas).AddComponent<GlobalWindowManager>();
            GameObject bootWindows = WindowContainer("BootWindows", canvas);
            UIWindow loadingWindow = LoadingScreenWindow(bootWindows);
            UIWindow errorWindow = GlobalWindowsScene.DialogWindow("ErrorDialog", bootWindows, "Retry");

            GameSystemManager systems = Add<GameSystemManager>("GameSystemManager");
            foreach (Type system in new[] { typeof(Logger), typeof(GameEventManager), typeof(LocalizationManager), typeof(DialogManager),
                typeof(UIWidgetSkinManager), typeof(AssetManager), typeof(ResourceLoader), typeof(AudioManager) })
            {
                Obj(system.Name, systems.gameObject).AddComponent(system);
            }
            foreach (Type system in new[] { typeof(AnalyticManager), typeof(AdvertisementManager), typeof(PurchaseManager) })
            {
                Obj(system.Name, systems.gameObject).AddComponent(system);
            }
            GameObject tracking = Obj("Tracking");
            foreach (Type tracker in new[] { typeof(AnalyticTracking), typeof(IngameTracking), typeof(IAPTracking), typeof(TutorialTracking), typeof(ViewTracking),
                typeof(CrashlyticsTracking), typeof(RateMeTracking), typeof(VersionTracking), typeof(PlayerInventoryTracking), typeof(UpsightHandler) })
            {
                tracking.AddComponent(tracker);
            }
            UIScreenManager screenManager = canvas.AddComponent<UIScreenManager>();
            Set(screenManager, "windowStack", windowStack);

            HiveManagerExtension hive = ScriptableObject.CreateInstance<HiveManagerExtension>();
            AdsNode ads = ScriptableObject.CreateInstance<AdsNode>();
            Set(ads, "m_ads", new AdSystemAdapter());
            Set(hive, "nodes", new List<HiveDrone>
            {
                ScriptableObject.CreateInstance<DarkMatterNode>(),
                ScriptableObject.CreateInstance<GameServiceNodeExtension>(),
                ads,
                ScriptableObject.CreateInstance<GameDataLoadingNode>(),
                (HiveDrone)ScriptableObject.CreateInstance("EnhanceConfigNode"),
                ScriptableObject.CreateInstance<AssetManagementNode>(),
                (HiveDrone)ScriptableObject.CreateInstance("InstallGameSystemsNode")
            });

            GameObject hubObject = Obj("AppHub");
            AppHub hub = hubObject.AddComponent<AppHub>();
            AppHubEventGenerator events = hubObject.AddComponent<AppHubEventGenerator>();
            PlayMakerFSM fsm = hubObject.GetComponent<PlayMakerFSM>();
            Set(events, "m_PlayMaker", fsm);
            BootstrapAsyncUpdater updater = hubObject.AddComponent<BootstrapAsyncUpdater>();
            ContextData mainMenu = Context<ContextData>(MainMenuScene.Name);
            Set(hub, "m_UIScreenManager", screenManager);
            Set(hub, "m_ContextDataList", new List<ContextData> { mainMenu, Context<ContextData>(MainGameScene.Name) });
            Set(hub, "m_GlobalWindowDataList", new List<GlobalWindowData> { Context<GlobalWindowData>(GlobalWindowsScene.Name) });
            Set(hub, "m_InitialContext", mainMenu);
            Set(hub, "m_LoadingScreenWindow", loadingWindow);
            Set(hub, "m_ErrorDialogWindow", errorWindow);
            DebugConsole console = Add<DebugConsole>("DebugConsole", canvas);
            console.gameObject.SetActive(false);
            Set(hub, "m_DebugConsole", console);
            FPSCounter fps = Add<FPSCounter>("FPSCounter", canvas);
            Set(fps, "m_Label", Label("FPS", fps.gameObject, string.Empty));
            BuildGraph(fsm, hub, events, updater);

            GameObject contextObject = Obj("SceneContext");
            ContextInstaller installer = contextObject.AddComponent<ContextInstaller>();
            Set(installer, "m_Application", hub);
            Set(installer, "m_AppHubEventGenerator", events);
            Set(installer, "m_GlobalDialogManager", globalWindows);
            Set(installer, "m_UIScreenManager", screenManager);
            Set(installer, "m_MainCamera", camera);
            Set(installer, "m_MainCanvas", mainCanvas);
            Set(installer, "m_Hive", hive);
            Set(installer, "m_GameSystemManager", systems);
            SceneContext context = contextObject.AddComponent<SceneContext>();
            context.Installers = new List<MonoInstaller> { installer };
            context.ScriptableObjectInstallers = new List<ScriptableObjectInstaller> { settings };
        }

        /// <summary>
        /// AppHub's graph, in the order of AppHubEventGenerator's events: each state calls the
        /// step of AppHub that the event before it leads to. Once running, new data fetched in the
        /// background leads through BootstrapAsyncUpdater's reboot popup to a new bootstrap.
        /// </summary>
        static void BuildGraph(PlayMakerFSM fsm, AppHub hub, AppHubEventGenerator events, BootstrapAsyncUpdater updater)
        {
            fsm.FsmName = "AppHub";
            fsm.FsmVariables.Add(new FsmBool("DEBUG"));
            fsm.AddState("Initialize", new CallMethod(hub, "Initialize"));
            fsm.AddState("Load Localization", new CallMethod(hub, "StartLoadLocalizationData"));
            fsm.AddState("Load Built-in Asset Bundles", new CallMethod(hub, "LoadBuiltInAssetBundles"));
            fsm.AddState("Load Global Windows", new CallMethod(hub, "LoadGlobalWindows"));
            fsm.AddState("Bootstrapping", new CallMethod(hub, "ShowLoadingScreen"), new CallMethod(hub, "BeginBootstrapping"));
            fsm.AddState("Boot Complete", new CallMethod(events, "LoadInitialContext"));
            fsm.AddState("Load Initial Context", new CallMethod(hub, "LoadInitialContext"));
            fsm.AddState("Context Loaded");
            fsm.AddState("Running");
            fsm.AddState("Reboot Popup", new CallMethod(updater, "ShowRebootPopup"));
            fsm.AddState("Rebooting", new CallMethod(hub, "RebootBootstraping"));
            fsm.AddTransition("Initialize", "INITIALIZATION COMPLETE", "Load Localization");
            fsm.AddTransition("Load Localization", "LOCALIZATION LOADED", "Load Built-in Asset Bundles");
            fsm.AddTransition("Load Built-in Asset Bundles", "BUILT-IN ASSET BUNDLES LOADED", "Load Global Windows");
            fsm.AddTransition("Load Global Windows", "GLOBAL WINDOWS LOADED", "Bootstrapping");
            fsm.AddTransition("Bootstrapping", "BOOT COMPLETE", "Boot Complete");
            fsm.AddTransition("Boot Complete", "LOAD INITIAL CONTEXT", "Load Initial Context");
            fsm.AddTransition("Load Initial Context", "CONTEXT LOADED", "Context Loaded");
            fsm.AddTransition("Context Loaded", "LOADER COMPLETE", "Running");
            fsm.AddTransition("Running", "CONTEXT LOADED", "Context Loaded");
            fsm.AddTransition("Running", "SHOW_REBOOT_POPUP", "Reboot Popup");
            fsm.AddTransition("Reboot Popup", "REBOOT", "Rebooting");
            fsm.AddTransition("Rebooting", "BOOT COMPLETE", "Boot Complete");
        }

        static UIWindow LoadingScreenWindow(GameObject parent)
        {
            UIWindow window = Window<UIWindow>("LoadingScreen", parent);
            WProgressBar bar = Add<WProgressBar>("ProgressBar", window.gameObject);
            Set(bar, "m_Fill", Add<Image>("Fill", bar.gameObject));
            LoadingScreen loading = window.gameObject.AddComponent<LoadingScreen>();
            Set(loading, "m_Window", window);
            Set(loading, "m_ProgressBar", bar);
            return window;
        }

        static T Context<T>(string sceneName) where T : SceneMetaData
        {
            T data = ScriptableObject.CreateInstance<T>();
            data.name = sceneName;
            data.sceneName = sceneName;
            return data;
        }
    }
}
