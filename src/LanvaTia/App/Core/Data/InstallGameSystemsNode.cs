/*
 * Bootstrap node that creates the game systems from prefabs and makes them available for
 * injection. It instantiates each prefab, collects every AbstractGameSystem found on it and
 * parents it under the GameSystemManager. It then registers and binds every system by its concrete
 * type before injecting any of them. That order lets a system receive any other new system no
 * matter where it sits in the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

using Jalnodor.Libraries.DarkMatter.Nucleus.Hive;


namespace LanvaTia.App.Core.Data
{
    [Serializable]
    [CreateAssetMenu(menuName = "Managers/Bootstrapping/GameSystems", fileName = "InstallGameSystemsNode")]
    class InstallGameSystemsNode : HiveDrone
    {
        /// <summary>
        /// Set in the inspector; each entry may hold several systems in its hierarchy.
        /// </summary>
        [SerializeField]
        List<GameObject> m_GameSystemPrefabs = new List<GameObject>();

        [NonSerialized]
        private float m_Progress;

        [Inject]
        private Logger m_Logger;

        [Inject]
        private DiContainer m_DIContainer;

        [Inject]
        private GameSystemManager m_GameSystemManager;

        public override float processProgress
        {
            get { return m_Progress; }
        }

        public override IEnumerator ProcessNode(bool isReboot)
        {
            // On reboot the systems already exist, so nothing is created and m_Progress keeps its
            // previous value.
            if (isReboot)
            {
                yield break;
            }

            List<AbstractGameSystem> newSystems = new List<AbstractGameSystem>();

            for(int i = 0; i < m_GameSystemPrefabs.Count; ++i)
            {
                GameObject loNewGameSystemGameObject = Instantiate(m_GameSystemPrefabs[i]);

                // Without includeInactive, GetComponentsInChildren skips systems on inactive
                // objects, so those are never registered or bound.
                foreach(AbstractGameSystem gameSystem in loNewGameSystemGameObject.GetComponentsInChildren<AbstractGameSystem>())
                {
                    newSystems.Add(gameSystem);
                }

                loNewGameSystemGameObject.transform.SetParent(m_GameSystemManager.transform);
            }

            for(int i = 0; i < newSystems.Count; i++)
            {
                m_GameSystemManager.RegisterGameSystem(newSystems[i]);

                // This is necessary so that any downstream node that requires this system can
                // inject it during node installation
                m_DIContainer.Bind(newSystems[i].GetType()).FromInstance(newSystems[i]);
            }        

            for(int i = 0; i < newSystems.Count; i++)
            {
                // inject existing game systems to the newly added one.
                m_DIContainer.Inject(newSystems[i]);
            }

            // Progress goes from 0 straight to 1 once all prefabs are done; there is no partial
            // value.
            m_Progress = 1.0f;
            yield return null;
        }
    }
}
