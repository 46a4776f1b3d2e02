using HutongGames.PlayMaker;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.Widget;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;
using static Host.SceneBuilder;

namespace Host.Scenes
{
    /// <summary>
    /// The rate-me dialog of the game scene: a window holding RateMeController whose three buttons
    /// give its answers (each tracked, each closing the window), and the graph's step after a
    /// match that presents the window when the controller says so.
    /// </summary>
    public static class RateMeDialog
    {
        public static ShowIfDue Build(GameObject parent)
        {
            UIWindow window = Window<UIPopupWindow>("RateMeDialog", parent);
            RateMeController controller = window.gameObject.AddComponent<RateMeController>();
            Label("Message", window.gameObject, "Enjoying the game? Please rate it.");
            Answer(window, "Rate", controller.OnRate, GameEvent.Button.Rate_Dialog_Rate_Me);
            Answer(window, "Later", controller.OnLater, GameEvent.Button.Rate_Dialog_Later);
            Answer(window, "No Thanks", controller.OnNoThanks, GameEvent.Button.Rate_Dialog_No_Thank);
            return new ShowIfDue { controller = controller, window = window };
        }

        static void Answer(UIWindow window, string label, UnityAction answer, int eventId)
        {
            Button button = Button(label, window.gameObject, label);
            button.gameObject.AddComponent<GameEventTrackingButton>().eventId = eventId;
            button.onClick.AddListener(answer);
            button.onClick.AddListener(() => window.Remove());
        }

        public class ShowIfDue : FsmStateAction
        {
            public RateMeController controller;
            public UIWindow window;

            [Inject]
            UIScreenManager m_Screen;

            public override void OnEnter()
            {
                if (controller.IsShowDialog()) m_Screen.PresentWindow(window);
                Finish();
            }
        }
    }
}
