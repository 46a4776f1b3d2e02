/*
 * Component placed in each context scene that links the scene to AppHub. In Start it hands itself
 * to AppHub.ContextInitialized. Its lifecycle calls, including destruction when the scene is
 * unloaded, go to the injected AbstractContextDelegate. OnContextDestroyed runs after
 * OnContextUnloaded, because AppHub defers the scene unload to the end of the frame.
 */
using Zenject;
using UnityEngine;
using LanvaTia.App.Core.ScreenManagement;


namespace LanvaTia.App.Core{

    public class Context : MonoBehaviour, IInitializable
    {

        [Inject]
        AppHub m_Application;

        [Inject]
        AbstractContextDelegate m_ContextDelegate;
        
        [Inject]
        public void Initialize()
        {
        }

        void Start () {
			m_Application.ContextInitialized (this);
		}
        
        void OnDestroy(){
            OnContextDestroyed ();
        }

        public void OnContextInitialize (LoadingScreen loadingScreen, OnLoadProgressComplete onLoadComplete){
            
            m_ContextDelegate.OnContextInitialize (this, loadingScreen, onLoadComplete);
        }

        public void OnContextLoaded(){
            m_ContextDelegate.OnContextLoaded (this);
        }

        public void OnContextUnloaded(){
            m_ContextDelegate.OnContextUnloaded (this);
        }
        
        public void OnContextDestroyed(){
            m_ContextDelegate.OnContextDestroyed (this);
        }
    }
}
