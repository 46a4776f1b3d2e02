/*
 * Base component for game systems: each hook is an empty virtual that GameSystemManager calls on
 * every registered system, so subclasses override only the events they need.
 */
using UnityEngine;
using Zenject;

namespace LanvaTia.App.Core
{
    public class AbstractGameSystem : MonoBehaviour
    {
        public virtual void OnLevelLoaded(Level aLevel) {}
        public virtual void OnLevelReset(Level aLevel) {}
        public virtual void OnContextLoaded(Context aContext) {}
        public virtual void OnContextUnloaded(Context aContext) {}
        public virtual void OnAppPaused() {}
        public virtual void OnAppResumed() {}
    }
}
