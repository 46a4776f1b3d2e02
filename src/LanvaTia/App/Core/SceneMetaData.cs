using UnityEngine;
using UnityEngine.SceneManagement;

namespace LanvaTia.App.Core
{
    /// <summary>
    /// Asset that names a scene, which is loaded and found by that name.
    /// </summary>
    public class SceneMetaData : ScriptableObject
    {
        [SerializeField]
        private string m_SceneName;

        public string sceneName
        {
            get { return m_SceneName; }
            set { m_SceneName = value; }
        }

        /// <summary>
        /// The loaded scene of that name; an invalid scene when it is not loaded.
        /// </summary>
        public Scene GetScene()
        {
            return SceneManager.GetSceneByName(m_SceneName);
        }
    }
}
