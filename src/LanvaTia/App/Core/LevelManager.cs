/*
 * Loads and unloads level scenes additively and tracks the current one. LoadLevel needs a
 * ZenjectSceneLoader handed in through SetSceneLoader beforehand. The Level component in the
 * loaded scene calls LevelLoaded from its Start to record itself as currentLevel.
 * m_CurrentLevelData is what unload and reset work from. The notify methods and the lifecycle
 * overrides here are empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace LanvaTia.App.Core
{
    public class LevelManager : AbstractGameSystem
    {
        /// <summary>
        /// Set only through SetSceneLoader.
        /// </summary>
        private ZenjectSceneLoader m_SceneLoader;

        /// <summary>
        /// Set by LevelLoaded and not cleared when a level is unloaded, so it can still point at
        /// the previous level.
        /// </summary>
        private Level m_CurrentLevel;
        public Level currentLevel
        {
            get { return m_CurrentLevel; }
        }

        [Inject]
        private AppHub m_Application;

        [Inject]
        private AppConfig appConfig;

        /// <summary>
        /// Fully qualified because LanvaTia.App.Core also declares a Skybox class.
        /// </summary>
        [SerializeField]
        private UnityEngine.Skybox m_Skybox;
        /// <summary>
        /// Non-null only between LoadLevel and the next UnloadCurrentLevel.
        /// </summary>
        private LevelData m_CurrentLevelData;

        [SerializeField]
        private Camera m_LevelCamera;

        [SerializeField]
        private List<LevelData> m_LevelDataList = new List<LevelData>();
        public List<LevelData> levelDataList
        {
            get
            {
                return m_LevelDataList;
            }
        }

        public Camera levelCamera
        {
            get { return m_LevelCamera; }
            set { m_LevelCamera = value; }
        }

        public void ClearLevelDataList()
        {
            m_LevelDataList.Clear();
        }

        /// <summary>
        /// Returns at once, so the list comes only from the inspector or is emptied by
        /// ClearLevelDataList.
        /// </summary>
        public void BuildLevelDataList()
        {
            return;
        }

        public void SetSceneLoader(ZenjectSceneLoader aZenjectSceneLoader)
        {
            m_SceneLoader = aZenjectSceneLoader;
        }

        public void ResetLevel()
        {
            // Captured first because UnloadCurrentLevel sets the field to null.
            LevelData levelDataToReset = m_CurrentLevelData;
            UnloadCurrentLevel();
            // LoadLevel unloads again, but the field is already null, so only NotifyLevelUnloaded
            // runs a second time.
            LoadLevel(levelDataToReset);
        }

        public void LoadLevel(LevelData aLevelData)
        {
            UnloadCurrentLevel();
            // Additive with a Child container, so the level's scene context becomes a child of the
            // current container and other loaded scenes stay.
            m_SceneLoader.LoadSceneAdditive(aLevelData.sceneName, LoadSceneContainerMode.Child);
            // Recorded after the load request, so a later unload or reset uses this level's
            // sceneName.
            m_CurrentLevelData = aLevelData;
        }

        public void UnloadCurrentLevel()
        {
            if (m_CurrentLevelData != null)
            {
                // Unloads by name, so only the scene with the stored sceneName is affected.
                SceneManager.UnloadScene(m_CurrentLevelData.sceneName);
                m_CurrentLevelData = null;
            }

            NotifyLevelUnloaded();
        }

        /// <summary>
        /// Linear search that returns the first entry whose GetScene matches, or null.
        /// </summary>
        public LevelData GetLevelSceneDataForScene(Scene aScene)
        {
            foreach(LevelData data in m_LevelDataList)
            {
                if(data.GetScene() == aScene)
                {
                    return data;
                }
            }

            return null;
        }

        public override void OnLevelLoaded(Level aLevel)
        {

        }

        public override void OnLevelReset(Level aLevel)
        {

        }

        public override void OnContextLoaded(Context aContext)
        {
            
        }

        public override void OnContextUnloaded(Context aContext)
        {

        }

        public override void OnAppPaused()
        {
        }

        public override void OnAppResumed()
        {
        }

        private void NotifyLevelLoaded()
        {

        }

        private void NotifyLevelUnloaded()
        {

        }


        /// <summary>
        /// Called from Level.Start once the level scene's objects have started.
        /// </summary>
        public void LevelLoaded(Level level)
        {
            m_CurrentLevel = level;
            NotifyLevelLoaded();
        }

        public void SetSkyBox(Material aSkybox)
        {
            // Requires m_Skybox to be assigned in the inspector.
            m_Skybox.material = aSkybox;
        }

        public LevelData GetLevelDataForScene(Scene scene)
        {
            foreach (LevelData levelData in m_LevelDataList)
            {
                // Null list entries are skipped, so empty inspector slots do not stop the search.
                if(levelData != null && levelData.GetScene() == scene)
                {
                    return levelData;
                }
            }

            return null;
        }
    }
}
