using LanvaTia.App.Core;
using LanvaTia.App.Core.Handles;
using LanvaTia.Widget;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Host.SceneBuilder;

namespace Host.Scenes
{
    /// <summary>
    /// The global windows' scene that GlobalWindowManager loads: a container of unpresented windows
    /// holding the generic dialog.
    /// </summary>
    public static class GlobalWindowsScene
    {
        public const string Name = "GlobalWindows";

        public static void Register()
        {
            SceneManager.Register(Name, scene =>
            {
                GameObject container = WindowContainer("GlobalWindows", null);
                DialogWindow(GlobalWindowHandles.GenericDialog.objectName, container, "Button");
            });
        }

        /// <summary>A window with a message and one button (ErrorDialog).</summary>
        public static UIWindow DialogWindow(string name, GameObject parent, string buttonName)
        {
            UIPopupWindow window = Window<UIPopupWindow>(name, parent);
            ErrorDialog dialog = window.gameObject.AddComponent<ErrorDialog>();
            dialog.errorText = Label("Message", window.gameObject, string.Empty);
            dialog.retryButton = Button(buttonName, window.gameObject, "Retry");
            return window;
        }
    }
}
