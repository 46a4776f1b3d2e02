/*
 * Keeps the list of game systems and broadcasts lifecycle events to each of them in list order.
 * InstallBindings must run first: it creates the list from the systems under this object and binds
 * each one by its concrete type. GameSystems is null until then. RegisterGameSystem adds systems
 * created later, such as those from InstallGameSystemsNode. Pause and resume are forwarded only
 * after SystemSetupDone has been called.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace LanvaTia.App.Core
{
    public class GameSystemManager : MonoBehaviour
    {
        public List<AbstractGameSystem> GameSystems { get; private set; }

        private bool isSystemSetupDone = false;

        void OnDestroy()
        {
            GameSystems.Clear();
        }

        public void InstallBindings(DiContainer container)
        {
            // Only systems present under this object at this point are collected; systems added
            // later come in through RegisterGameSystem.
            GameSystems = new List<AbstractGameSystem>(GetComponentsInChildren<AbstractGameSystem>());
            GameSystems.ForEach(gameSystem =>
            {
                // Bound by concrete type, so consumers inject the exact subclass; two systems of
                // the same type would give two bindings for it.
                container.Bind(gameSystem.GetType()).FromInstance(gameSystem);
            });
        }

        public void RegisterGameSystem(AbstractGameSystem system)
        {
            // There is no duplicate check; a system registered twice receives each broadcast
            // twice.
            GameSystems.Add(system);
        }

        public void UnresgisterGameSystem(AbstractGameSystem system)
        {
            GameSystems.Remove(system);
        }

        public void SystemSetupDone()
        {
            isSystemSetupDone = true;
        }

        /// <summary>
        /// Unity calls this with true when the app is paused and false when it resumes. Before
        /// SystemSetupDone, both are dropped.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if(isSystemSetupDone)
            {
                if(pauseStatus)
                {
                    OnAppPaused();
                }
                else
                {
                    OnAppResumed();
                }
            }
        }

        public void OnAppPaused()
        {
            GameSystems.ForEach(system =>
            {
                system.OnAppPaused();
            });
        }

        public void OnAppResumed()
        {
            GameSystems.ForEach(system =>
            {
                system.OnAppResumed();
            });
        }

        public void OnContextLoaded(Context aContext)
        {
            GameSystems.ForEach(system =>
            {
                system.OnContextLoaded(aContext);
            });
        }

        public void OnContextUnloaded(Context aContext)
        {
            GameSystems.ForEach(system =>
            {
                system.OnContextUnloaded(aContext);
            });
        }

        public void OnLevelLoaded(Level aLevel)
        {
            GameSystems.ForEach(system =>
            {
                system.OnLevelLoaded(aLevel);
            });
        }

        public void OnLevelReset(Level aLevel)
        {
            GameSystems.ForEach(system =>
            {
                system.OnLevelReset(aLevel);
            });
        }
    }
}
