/*
 * Registers a builder that assembles the main menu scene entirely in code. The scene has a root
 * object carrying the injection context, a PlayMaker state machine and a GameController, a canvas
 * with Play and Settings buttons, a settings layer and two card ranking windows. Buttons only send
 * named events into the shared state machine, and BuildGraph defines which states react to them.
 * Component fields are filled through Set by string name, so each name must match the target
 * component's field. The ranking views and settings layer are built before BuildGraph, because its
 * Settings state calls Show on that layer.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using LanvaTia.App.Core;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Sound;
using LanvaTia.Contexts.MainMenuScene.CardRankingLayer;
using LanvaTia.Contexts.MainMenuScene.SettingLayer;
using LanvaTia.Widget;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using static Host.SceneBuilder;

namespace Host.Scenes
{
    /// <summary>
    /// The main menu context: its Context with the context delegate bound for it, the menu with
    /// its graph (Play, Settings), the settings layer with its toggles and links, and the card
    /// ranking windows.
    /// </summary>
    public static class MainMenuScene
    {
        /// <summary>
        /// Key under which the builder is registered, and also the name of the scene's root object.
        /// </summary>
        public const string Name = "MainMenu";

        /// <summary>
        /// Track id passed to PlayBackgroundMusic, with true as its second argument, when the graph
        /// enters Start.
        /// </summary>
        public const string Music = "bgm_main_menu";

        /// <summary>
        /// Nothing is built here: the lambda only runs when SceneManager invokes it for the scene.
        /// </summary>
        public static void Register()
        {
            SceneManager.Register(Name, scene =>
            {
                GameObject root = Obj(Name);
                AbstractContextDelegate contextDelegate = root.AddComponent<AbstractContextDelegate>();
                ZenjectBinding binding = root.AddComponent<ZenjectBinding>();
                // The binding's component list holds only the context delegate.
                binding.Components = new Component[] { contextDelegate };
                root.AddComponent<SceneContext>();
                root.AddComponent<Context>();
                PlayMakerFSM fsm = root.AddComponent<PlayMakerFSM>();
                GameController controller = root.AddComponent<GameController>();
                // The controller and both button handlers use this one FSM instance, so the events
                // they send reach the same graph.
                Set(controller, "_fsm", fsm);

                GameObject menu = Obj("MainMenuCanvas", root);
                menu.AddComponent<Canvas>();
                // Sending PLAY or SETTINGS only has an effect when the current state has a
                // transition for it, and in this graph only Main Menu does.
                Tracked(Button("Play", menu, "Play"), GameEvent.Button.Play_Hearts).onClick.AddListener(() => fsm.SendEvent("PLAY"));
                Tracked(Button("Settings", menu, "Settings"), GameEvent.Button.Settings).onClick.AddListener(() => fsm.SendEvent("SETTINGS"));

                GameObject windows = WindowContainer("MainMenuWindows", root);
                // Both ranking views are created first because the settings layer receives them as
                // arguments, and each view's string becomes its Ranking label.
                SettingLayer settings = SettingsLayer(menu, fsm, RankingView<ClassicRankingView>(windows, "Rank, high to low: A K Q J 10 9 8 7 6 5 4 3 2"),
                    RankingView<BidWhistRankingView>(windows, "Trump uptown: Big Joker, Little Joker, A K Q J 10 9 8 7 6 5 4 3 2\nTrump downtown: Big Joker, Little Joker, A 2 3 4 5 6 7 8 9 10 J Q K\nNo trump: the jokers take no trick"));
                // Runs last because the graph calls methods on the controller and on the finished
                // settings layer.
                BuildGraph(fsm, controller, settings);
            });
        }

        /// <summary>
        /// The menu's graph: the menu music once the menu has started, the settings layer until it
        /// is dismissed, and Play, which loads the game context if a play session is available.
        /// </summary>
        static void BuildGraph(PlayMakerFSM fsm, GameController controller, SettingLayer settings)
        {
            // The hub is looked up among existing objects, and game is the entry in its
            // contextDataList whose sceneName equals MainGameScene.Name.
            AppHub hub = Object.FindObjectOfType<AppHub>();
            ContextData game = hub.contextDataList.Find(c => c.sceneName == MainGameScene.Name);
            // CheckAvailablePlaySession writes its result here through storeResult, and the
            // BoolTest in the same state reads it right after.
            FsmBool available = fsm.FsmVariables.Add(new FsmBool("playSessionAvailable"));
            fsm.FsmName = "MainMenu";
            fsm.AddState("Start", new CallMethod(Object.FindObjectOfType<AudioManager>(), "PlayBackgroundMusic", Music, true));
            fsm.AddState("Main Menu");
            fsm.AddState("Settings", new CallMethod(settings, "Show"));
            // Example: PLAY from Main Menu enters this state, and a true result sends PLAY SESSION
            // AVAILABLE to Load Game, while false returns to Main Menu.
            fsm.AddState("Check Play Session", new CallMethod(controller, "CheckAvailablePlaySession") { storeResult = available },
                new BoolTest { boolVariable = available, isTrue = new FsmEvent("PLAY SESSION AVAILABLE"), isFalse = new FsmEvent("PLAY SESSION UNAVAILABLE") });
            // Passes the found game entry and false to LoadContext; no transition leaves this
            // state.
            fsm.AddState("Load Game", new CallMethod(hub, "LoadContext", game, false));
            fsm.AddTransition("Start", "FINISHED", "Main Menu");
            fsm.AddTransition("Main Menu", "SETTINGS", "Settings");
            // Settings is left only on DISMISS_LAYER, and the layer holds this same fsm through
            // its fsm field.
            fsm.AddTransition("Settings", "DISMISS_LAYER", "Main Menu");
            fsm.AddTransition("Main Menu", "PLAY", "Check Play Session");
            fsm.AddTransition("Check Play Session", "PLAY SESSION AVAILABLE", "Load Game");
            fsm.AddTransition("Check Play Session", "PLAY SESSION UNAVAILABLE", "Main Menu");
        }

        /// <summary>
        /// The layer stays active; its motion shows and hides the panel that holds the toggles, so
        /// they read the settings when the panel first shows.
        /// </summary>
        static SettingLayer SettingsLayer(GameObject parent, PlayMakerFSM fsm, ClassicRankingView classic, BidWhistRankingView bidWhist)
        {
            SettingLayer layer = Add<SettingLayer>("SettingLayer", parent);
            GameObject panel = Obj("SettingsPanel", layer.gameObject);
            panel.SetActive(false);
            ScoreboardShowMotion motion = layer.gameObject.AddComponent<ScoreboardShowMotion>();
            Set(motion, "_panel", panel);
            Set(layer, "_motion", motion);
            Set(layer, "fsm", fsm);
            Set(layer, "classicCardRankingView", classic);
            Set(layer, "bidWhistCardRankingView", bidWhist);
            Set(layer, "_layoutAndroid", Obj("LayoutAndroid", panel));
            // Only the iOS layout is kept in a local, because the Restore Purchase button is
            // parented under it.
            GameObject ios = Obj("LayoutIOS", panel);
            Set(layer, "_layoutIOS", ios);

            Button gameType = Add<Button>("GameType", panel);
            SettingGameTypeToggle type = gameType.gameObject.AddComponent<SettingGameTypeToggle>();
            Set(type, "lbGameModeText", Add<TextMeshProUGUI>("Mode", gameType.gameObject));
            Set(type, "lbGameDescriptionText", Add<TextMeshProUGUI>("Description", gameType.gameObject));
            // The indicator is placed on the panel, not inside the game type button.
            Set(type, "indicator", Indicator("GameTypeIndicator", panel));
            gameType.onClick.AddListener(type.OnButtonPressed);

            Button difficulty = Add<Button>("Difficulty", panel);
            SettingGameDifficultyToggle level = difficulty.gameObject.AddComponent<SettingGameDifficultyToggle>();
            // Holds three choice objects in the order Easy, Medium, Hard.
            Set(level, "imgLevels", Images(difficulty.gameObject, "Easy", "Medium", "Hard"));
            difficulty.onClick.AddListener(level.OnButtonPressed);

            Button speed = Add<Button>("Speed", panel);
            SettingGameSpeedToggle pace = speed.gameObject.AddComponent<SettingGameSpeedToggle>();
            Set(pace, "imgSpeeds", Images(speed.gameObject, "Normal", "Fast", "Super Fast"));
            speed.onClick.AddListener(pace.OnButtonPressed);

            Button winCondition = Add<Button>("WinCondition", panel);
            SettingGameWinConditionToggle win = winCondition.gameObject.AddComponent<SettingGameWinConditionToggle>();
            TextMeshProUGUI condition = Add<TextMeshProUGUI>("Condition", winCondition.gameObject);
            Set(win, "lbConditionText", condition);
            Set(win, "indicator", Indicator("WinConditionIndicator", panel));
            winCondition.onClick.AddListener(win.OnButtonPressed);

            // The sound toggle sits on the panel itself and drives both the Music and Sound
            // buttons.
            SettingSoundToggle sound = panel.AddComponent<SettingSoundToggle>();
            Button music = Add<Button>("Music", panel);
            Button effects = Add<Button>("Sound", panel);
            // Each array holds two objects in the order On, Off.
            Set(sound, "lbMusics", Images(music.gameObject, "On", "Off"));
            Set(sound, "lbSounds", Images(effects.gameObject, "On", "Off"));
            Set(sound, "imgMusicButton", music.gameObject.AddComponent<Image>());
            Set(sound, "imgSoundButton", effects.gameObject.AddComponent<Image>());
            // Two sprites in the order ButtonOn, ButtonOff, created in code with only a name.
            Set(sound, "spritesButtonOnOff", new[] { new Sprite { name = "ButtonOn" }, new Sprite { name = "ButtonOff" } });
            music.onClick.AddListener(sound.ToggleMusic);
            effects.onClick.AddListener(sound.ToggleSound);

            Tracked(Button("CardRankings", panel, "Card Rankings"), GameEvent.Button.CardRankings).onClick.AddListener(layer.ShowCardRankingLayer);
            Tracked(Button("PrivacyPolicy", panel, "Privacy Policy"), GameEvent.Button.PrivacyPolicy).onClick.AddListener(layer.OnPrivacyPolicyClicked);
            Tracked(Button("TermsOfService", panel, "Terms of Service"), GameEvent.Button.TermOfService).onClick.AddListener(layer.OnTermOfServiceClicked);
            Tracked(Button("Support", panel, "Support"), GameEvent.Button.Support).onClick.AddListener(layer.OnSupport);
            // Parented to the LayoutIOS object rather than directly to the panel.
            Tracked(Button("RestorePurchase", ios, "Restore Purchase"), GameEvent.Button.Setting_Restore_Purchase).onClick.AddListener(layer.OnRestorePurchase);
            // Close calls Dismiss and, unlike the other buttons, gets no tracking component.
            Button("CloseSettings", panel, "Close").onClick.AddListener(layer.Dismiss);
            return layer;
        }

        /// <summary>One object per choice, each showing its name; the toggles switch them.</summary>
        static GameObject[] Images(GameObject parent, params string[] names)
        {
            // Each name is used as both the object's name and its label text, and the objects come
            // back in the same order as the names.
            return System.Array.ConvertAll(names, n => Label(n, parent, n).gameObject);
        }

        /// <summary>
        /// Builds an indicator with its own ToggleGroup and a Dot toggle used as its dot template.
        /// </summary>
        static IndicatorGroup Indicator(string name, GameObject parent)
        {
            IndicatorGroup indicator = Add<IndicatorGroup>(name, parent);
            Set(indicator, "_toggleGroup", indicator.gameObject.AddComponent<ToggleGroup>());
            // The holder is created without a parent and deactivated, so the Dot template under it
            // stays inactive.
            GameObject prefabs = Obj(name + "Prefabs");
            prefabs.SetActive(false);
            Set(indicator, "_dotPrefab", Add<Toggle>("Dot", prefabs));
            return indicator;
        }

        static T RankingView<T>(GameObject windows, string ranking) where T : UIWindow
        {
            // The window is named after its type, for example ClassicRankingView.
            T view = Window<T>(typeof(T).Name, windows);
            Label("Ranking", view.gameObject, ranking);
            // Closing goes through SendMessage, which calls OnCloseClicked on the components of
            // the view's GameObject.
            Button("CloseRanking", view.gameObject, "Close").onClick.AddListener(() => view.SendMessage("OnCloseClicked"));
            return view;
        }

        /// <summary>
        /// Adds a GameEventTrackingButton carrying eventId and returns the same button so onClick
        /// can be wired in one expression.
        /// </summary>
        static Button Tracked(Button button, int eventId)
        {
            button.gameObject.AddComponent<GameEventTrackingButton>().eventId = eventId;
            return button;
        }
    }
}
