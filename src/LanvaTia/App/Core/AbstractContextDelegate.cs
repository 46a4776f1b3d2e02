using UnityEngine;

namespace LanvaTia.App.Core
{
    public delegate void OnLoadProgressComplete();

    /// <summary>
    /// A context scene's own part in each step of its life. Every step is virtual: by default the
    /// context has nothing more to load once initialized, and does nothing at the other steps.
    /// </summary>
    public class AbstractContextDelegate : MonoBehaviour
    {
        public virtual void OnContextInitialize(Context context, LoadingScreen loadingScreen, OnLoadProgressComplete onLoadComplete)
        {
            onLoadComplete();
        }

        public virtual void OnContextLoaded(Context context)
        {
        }

        public virtual void OnContextUnloaded(Context context)
        {
        }

        public virtual void OnContextDestroyed(Context context)
        {
        }
    }
}
