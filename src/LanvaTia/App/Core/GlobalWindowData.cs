/*
 * Scene metadata asset, created from the GlobalWindowData menu, that adds one description string
 * you can read and write.
 */
using System;
using UnityEngine;

namespace LanvaTia.App.Core
{
    [CreateAssetMenu(fileName = "aGlobalWindowData", menuName = "GlobalWindowData/Create GlobalWindowData", order = 1)]
    public class GlobalWindowData : SceneMetaData
    {
        [SerializeField]
        private String m_Description;


        public String description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
    }
}
