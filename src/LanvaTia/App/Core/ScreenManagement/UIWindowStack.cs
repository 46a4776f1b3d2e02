/*
 * Treats this object's children as a stack of windows, with the last sibling on top. Pushing
 * presents a window and moves it to the end of the children; popping and destruction call Remove,
 * which animates a window out and then returns it to its original container or destroys it.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using LanvaTia.Widget;
using Zenject;


namespace LanvaTia.App.Core.ScreenManagement
{
    public class UIWindowStack : MonoBehaviour
    {
        [Inject]
        Logger logger;


        /// <summary>
        /// A null argument removes every child window from top to bottom; otherwise only the child
        /// whose GameObject is aWindow's. Each matching child must carry a UIWindow.
        /// </summary>
        public void PopUIWindow(UIWindow aWindow)
        {


            if (transform.childCount > 0)
            {
                // Iterating from the end keeps indices valid when Remove reparents a child
                // immediately, as it does when no AnimationConfig delays completion.
                for (int i = transform.childCount - 1; i >= 0; --i)
                {
                    GameObject go = transform.GetChild(i).gameObject;

                    if (aWindow == null || go == aWindow.gameObject)
                    {
                        UIWindow window = go.GetComponent<UIWindow>();
                        window.Remove();
                    }

                }
            }
        }

        public void PushUIWindow(UIWindow aWindow)
        {
            PushUIWindow(aWindow, false);
        }

        public void PushUIWindow(UIWindow aWindow, bool modal)
        {
            aWindow.Present();

            aWindow.transform.SetParent(transform, false);
            // Making the window the last sibling puts it on top of the stack and draws it above
            // its siblings.
            aWindow.transform.SetAsLastSibling();
        }

        public void PushUIPopUpWindow(UIPopupWindow aWindow)
        {
            PushUIWindow(aWindow, false);
        }

        // Bad name.  Returns UIWindow
        public UIWindow GetTopUIWindow()
        {
            if (transform.childCount > 0)
            {
                GameObject go = transform.GetChild(transform.childCount - 1).gameObject;
                return go.GetComponent<UIWindow>();
            }

            return null;
        }

        /// <summary>
        /// Returns the highest window that has a PlayMaker handler assigned, passing over windows
        /// above it without one; null if none has one.
        /// </summary>
        public GameObject GetTopUIHandler()
        {
            for (int i = transform.childCount - 1; i >= 0; --i)
            {
                Transform t = transform.GetChild(i);
                GameObject go = t.gameObject;
                UIWindow window = go.GetComponent<UIWindow>();
                if (window != null && window.m_UIHandler != null)
                {
                    return go;
                }
            }

            return null;
        }


        /// <summary>
        /// Calls Remove on each child window as the stack is destroyed, so each can go back to its
        /// original container.
        /// </summary>
        void OnDestroy()
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                GameObject go = transform.GetChild(i).gameObject;
                UIWindow aWindow = go.GetComponent<UIWindow>();
                if (aWindow != null)
                {
                    aWindow.Remove();
                }
            }
        }
    }
}
