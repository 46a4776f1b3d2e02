/*
 * Scene metadata asset, created from the Level menu, that adds a level name and a description set
 * in the inspector and read-only in code. LevelManager keeps a list of these and loads a level by
 * its sceneName.
 */
using UnityEngine;

namespace LanvaTia.App.Core
{
    [CreateAssetMenu(fileName = "aLevelData", menuName = "Level/Create New LevelData", order = 1)]
    public class LevelData : SceneMetaData
    {
        [SerializeField]
        private string m_LevelName;

        [SerializeField]
        private string m_Description;


        public string description
        {
            get { return m_Description; }
        }

        public string levelName
        {
            get { return m_LevelName; }
        }
    }
}
