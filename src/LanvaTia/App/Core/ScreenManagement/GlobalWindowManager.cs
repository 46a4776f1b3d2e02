/*
 * Loads each listed scene additively as a Zenject child container, then after a short wait moves
 * the global windows out of every scene's UnpresentedWindowContainer to sit under this object,
 * keyed by handle object name. A child window counts as global when its GameObject name equals the
 * objectName of some handle in GlobalWindowHandles.Instance. GetGlobalWindow later looks windows
 * up by a handle's objectName. After all recorded scenes are scanned, the app hub is told the
 * global windows are loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LanvaTia.App.Core;
using LanvaTia.App.Core.Handles;
using LanvaTia.App.Core.HandleGeneration;
using LanvaTia.Widget;
using UnityEngine.UI;
using Zenject;


namespace LanvaTia.App.Core.ScreenManagement
{
    [RequireComponent(typeof(UnpresentedWindowContainer))]
    public class GlobalWindowManager : MonoBehaviour
    {
        [SerializeField, Inject] private readonly ZenjectSceneLoader m_SceneLoader;


        [Inject] Logger logger;

        [Inject] AppHubEventGenerator m_AppHubEventGenerator;

    
        /// <summary>
        /// Names of every scene requested so far; the coroutine scans all of them.
        /// </summary>
        List<string> sceneNames = new List<string>();
        /// <summary>
        /// Maps a handle's objectName to the UIWindow moved under this manager.
        /// </summary>
        Dictionary<string, UIWindow> m_GlobalWindows = new Dictionary<string, UIWindow>();
        

        /// <summary>
        /// Returns null and logs an error when no window was registered under the handle's
        /// objectName.
        /// </summary>
        public UIWindow GetGlobalWindow(Handle dialogHandle)
        {
            if (m_GlobalWindows.ContainsKey(dialogHandle.objectName))
            {
                return m_GlobalWindows[dialogHandle.objectName];
            }

            logger.LogError("Global window manager does not contain a UIWindow with name [<color=white>" + dialogHandle.objectName + "</color>].");
            return null;
        }

        public void LoadGlobalWindows(List<GlobalWindowData> globalWindowDataList)
        {
            for( int i = 0; i < globalWindowDataList.Count; ++i)
            {
                sceneNames.Add(globalWindowDataList[i].sceneName);
                // Unity's non-async scene load finishes on a later frame, so the scene's root
                // objects are read in the coroutine instead of here.
                m_SceneLoader.LoadSceneAdditive(globalWindowDataList[i].sceneName, LoadSceneContainerMode.Child);
            }

            StartCoroutine(WaitUntilNextFrameThenLoadWindows());
        }

        IEnumerator WaitUntilNextFrameThenLoadWindows()
        {
            // Waits 0.1 seconds so the additive loads started above have completed before
            // GetSceneByName and GetRootGameObjects run.
            yield return new WaitForSeconds(.1f) ;

            for( int k = 0; k < sceneNames.Count; ++k)
            {
                string sceneName = sceneNames[k];
                Scene curScene = SceneManager.GetSceneByName(sceneName);
                GameObject[] rootObjs = curScene.GetRootGameObjects();
                bool foundWindowContainer = false;
                for (int i = 0; i < rootObjs.Length; ++i)
                {
                    if(rootObjs[i].GetComponent<UnpresentedWindowContainer>())
                    {
                        foundWindowContainer = true;
                        UnpresentedWindowContainer windowContainer = rootObjs[i].GetComponent<UnpresentedWindowContainer>();
                        // Handle object names are gathered once per container; a child window is
                        // global only when its GameObject name is among them.
                        Dictionary<string, Handle> handleDict = GlobalWindowHandles.Instance.handles;
                        List<string> keys = new List<string>(); 
                        List<string> names = new List<string>();
                        foreach(KeyValuePair<string, Handle> valuePair in handleDict)
                        {
                            keys.Add(valuePair.Key);
                            names.Add(valuePair.Value.objectName);
                        }

                        // Matches are collected first and reparented afterwards, because moving a
                        // child during the index loop would change childCount and skip siblings.
                        List<UIWindow> windowsToRemove = new List<UIWindow>();
                        for (int j = 0; j < windowContainer.transform.childCount; ++j)
                        {
                            // Only direct children of the container are examined.
                            if (windowContainer.transform.GetChild(j).GetComponent<UIWindow>() 
                                && names.Contains(windowContainer.transform.GetChild(j).gameObject.name))
                            {
                                windowsToRemove.Add(windowContainer.transform.GetChild(j).GetComponent<UIWindow>());
                                // Dictionary.Add throws if that name is already registered, for
                                // example when two scenes each hold a window with the same name.
                                m_GlobalWindows.Add(names[names.IndexOf(windowContainer.transform.GetChild(j).gameObject.name)], windowContainer.transform.GetChild(j).GetComponent<UIWindow>());
                            }
                        }

                        for( int j = 0; j < windowsToRemove.Count; ++j)
                        {
                            Transform tempTransform = windowsToRemove[j].transform;
                            // worldPositionStays false keeps the window's local layout values
                            // under its new parent.
                            tempTransform.SetParent(transform, false);
                            // Runs after reparenting, so the window's parent is now this object,
                            // whose required UnpresentedWindowContainer becomes the container the
                            // window returns to when removed.
                            tempTransform.GetComponent<UIWindow>().Initialize();
                            logger.LogMessage("Control of window [<color=white>" + tempTransform.gameObject.name + "</color>] transferred to global window manager.");
                        }
                    }
                }
                if (!foundWindowContainer)
                {
                    logger.LogError("No Unpresented Window Container found in scene [<color=white>" + sceneName + "</color>].");
                }

            }

            // Fires once per LoadGlobalWindows call, after every recorded scene is scanned, even
            // when some scene had no container.
            m_AppHubEventGenerator.GlobalWindowsLoaded();
        }
    }


}
