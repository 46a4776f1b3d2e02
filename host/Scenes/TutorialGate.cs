using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.App.Localization;
using LanvaTia.Widget;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using static Host.SceneBuilder;

namespace Host.Scenes
{
    /// <summary>
    /// The game graph's answer to CHECK_TUTORIAL: a player who played the tutorial before goes on at
    /// once; else a window asks whether the player knows the game (Yes skips, No shows the pages of
    /// TutorialConfig, each with Next and Skip, the last with Finish). Then the tutorial is saved as
    /// played and GameController.TutorialFinish lets the match start.
    /// </summary>
    public static class TutorialGate
    {
        const string Played = "isPlayTutorialBefore";

        public static void Build(PlayMakerFSM fsm, GameObject windows, GameController controller)
        {
            if (!FsmVariables.GlobalVariables.Contains(Played))
            {
                FsmVariables.GlobalVariables.Add(new FsmBool(Played));
            }
            FsmBool played = FsmVariables.GlobalVariables.GetFsmBool(Played);

            UIPopupWindow ask = Window<UIPopupWindow>("TutorialAsk", windows);
            Text question = Label("Text", ask.gameObject, string.Empty);
            Answer(ask, "Yes", fsm, GameEvent.Button.Tutorial_Yes);
            Answer(ask, "No", fsm, GameEvent.Button.Tutorial_No);
            UIPopupWindow page = Window<UIPopupWindow>("TutorialPage", windows);
            Text text = Label("Text", page.gameObject, string.Empty);
            GameObject next = Answer(page, "Next", fsm, GameEvent.Button.Tutorial_Next);
            Answer(page, "Skip", fsm, GameEvent.Button.Tutorial_Skip);
            GameObject finish = Answer(page, "Finish", fsm, GameEvent.Button.Tutorial_Finish);

            FsmInt index = new FsmInt("tutorialPage");
            fsm.AddState("CHECK_TUTORIAL", new BoolTest { boolVariable = played, isTrue = FsmEvent.GetFsmEvent("TUTORIAL_DONE"), isFalse = FsmEvent.GetFsmEvent("TUTORIAL_ASK") });
            fsm.AddGlobalTransition("CHECK_TUTORIAL", "CHECK_TUTORIAL");
            State(fsm, "TUTORIAL_ASK", new Show { window = ask, text = question, key = "tutorial_ask" });
            State(fsm, "TUTORIAL_NO", new Page { window = page, text = text, next = next, finish = finish, index = index, restart = true });
            State(fsm, "TUTORIAL_NEXT", new Page { window = page, text = text, next = next, finish = finish, index = index });
            State(fsm, "TUTORIAL_DONE", new CallMethod(controller, "SetPlayTutorial", true), new Record { played = played },
                new CallMethod(controller, "TutorialFinish"));
            foreach (string closed in new[] { "TUTORIAL_YES", "TUTORIAL_SKIP", "TUTORIAL_FINISH" })
            {
                fsm.AddGlobalTransition(closed, "TUTORIAL_DONE");
            }
        }

        static void State(PlayMakerFSM fsm, string eventName, params FsmStateAction[] actions)
        {
            fsm.AddState(eventName, actions);
            fsm.AddGlobalTransition(eventName, eventName);
        }

        /// <summary>A button that is tracked, closes its window and sends TUTORIAL_ + its name.</summary>
        static GameObject Answer(UIWindow window, string name, PlayMakerFSM fsm, int eventId)
        {
            Button button = Button(name, window.gameObject, name);
            button.gameObject.AddComponent<GameEventTrackingButton>().eventId = eventId;
            button.onClick.AddListener(() => window.Remove());
            button.onClick.AddListener(() => fsm.SendEvent("TUTORIAL_" + name.ToUpperInvariant()));
            return button.gameObject;
        }

        /// <summary>Presents the window with the localized text of key.</summary>
        public class Show : FsmStateAction
        {
            public UIWindow window;
            public Text text;
            public string key;

            [Inject]
            protected GameData m_GameData;

            [Inject]
            UIScreenManager m_Screen;

            [Inject]
            LocalizationManager m_Localization;

            public override void OnEnter()
            {
                text.text = m_Localization.GetString(key);
                m_Screen.PresentWindow(window);
            }
        }

        /// <summary>The first tutorial step (restart), else the one after the last shown.</summary>
        public class Page : Show
        {
            public GameObject next;
            public GameObject finish;
            public FsmInt index;
            public bool restart;

            public override void OnEnter()
            {
                List<TutorialData> steps = m_GameData.GetGlobalData<TutorialConfig>().stepDetail;
                index.Value = restart ? 0 : index.Value + 1;
                key = steps[index.Value].text;
                bool last = index.Value == steps.Count - 1;
                next.SetActive(!last);
                finish.SetActive(last);
                base.OnEnter();
            }
        }

        /// <summary>Keeps the PlayMaker global equal to the saved record: when the scene is injected and once it is saved.</summary>
        public class Record : FsmStateAction
        {
            public FsmBool played;

            [Inject]
            GameData m_GameData;

            [Inject]
            void Load()
            {
                played.Value = m_GameData.GetProfileData<PlayerRecordData>().isPlayTutorialBefore;
            }

            public override void OnEnter()
            {
                Load();
                Finish();
            }
        }
    }
}
