/*
 * Holds windows that are not on screen. On Awake it activates its direct children, initializes
 * every UIWindow below so each records its container, and disables its own Canvas and
 * GraphicRaycaster so held windows are neither drawn nor clickable. Destruction raises onDestroy,
 * which held windows use to tear themselves down.
 */
using UnityEngine;
using LanvaTia.Widget;
using UnityEngine.UI;

namespace LanvaTia.App.Core.ScreenManagement
{
    [ExecuteInEditMode]
    public class UnpresentedWindowContainer : MonoBehaviour
    {
        public delegate void UnpresentedWindowContainerEvent();

        public UnpresentedWindowContainerEvent onDestroy;

        /// <summary>
        /// Editor helper that activates aUIWindow and deactivates every other window below,
        /// inactive ones included, so one window can be edited at a time.
        /// </summary>
        public void EditorEnableWindowForEditing(UIWindow aUIWindow)
        {
            UIWindow[] windows = this.GetComponentsInChildren<UIWindow>(true);
            foreach (UIWindow window in windows)
            {
                if (window == aUIWindow)
                {
                    aUIWindow.gameObject.SetActive(true);
                }
                else
                {
                    window.gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Deactivates every window below, inactive ones included.
        /// </summary>
        public void EditorDisableWindowForEditing(UIWindow aUIWindow)
        {
            UIWindow[] windows = this.GetComponentsInChildren<UIWindow>(true);
            foreach (UIWindow window in windows)
            {
                window.gameObject.SetActive(false);
            }
        }

        void Awake()
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                // Children are activated first because GetComponentsInChildren without true skips
                // inactive objects.
                transform.GetChild(i).gameObject.SetActive(true);
            }
            
            var windows = this.GetComponentsInChildren<UIWindow>();
            for (int i = 0; i < windows.Length; ++i)
            {
                // Initialize records this container only for windows whose direct parent is this
                // container.
                windows[i].Initialize();
            }

            // Hides held windows by turning off rendering and raycasting, so they stay active.
            gameObject.GetComponent<Canvas>().enabled = false;
            gameObject.GetComponent<GraphicRaycaster>().enabled = false;
        }

        void OnDestroy()
        {
            // Subscribed windows return their nested windows and destroy themselves in response.
            if (onDestroy != null)
                onDestroy();
        }
    }
}
