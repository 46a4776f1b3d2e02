/*
 * Scene metadata asset that adds a name and a description to a context. AppHub uses its sceneName
 * to load and unload the scene, and its GetScene to find the entry for a scene.
 */
using System;
using UnityEngine;
using LanvaTia.Util;


namespace LanvaTia.App.Core
{
	[Serializable]
    [CreateAssetMenu(fileName = "anApplicationScreenData", menuName = "Context/Createw Applicaiton Screen Data", order = 1)]
    public class ContextData : SceneMetaData
    {
        [SerializeField]
        private string m_ContextName;
        public string contextName
        {
            get
            {
                return m_ContextName;
            }
            set
            {
                m_ContextName = value;
            }
        }

        [SerializeField]
        private string m_Description;
        public string description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }
    }
}
