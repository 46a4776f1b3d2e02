/*
 * Zenject installer that registers the scene's core objects in the DI container so [Inject] fields
 * elsewhere resolve to them. Each inspector-assigned reference is bound as a fixed instance,
 * alongside the Manifest singleton and a GameData built here. GameSystemManager then adds its own
 * bindings, and finally two objects the container did not create are injected by hand.
 */
using Jalnodor.Libraries.DarkMatter;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.App.Core.Data;
using UnityEngine;
using Zenject;
using LanvaTia.WebRequest;
using Nucleus.Hive;

namespace LanvaTia.App.Core
{
    public class ContextInstaller : MonoInstaller
    {
        [SerializeField]
        private AppHub m_Application;
        
        [SerializeField]
        private AppHubEventGenerator m_AppHubEventGenerator;
        
        [SerializeField]
        private GlobalWindowManager m_GlobalDialogManager;
        
        [SerializeField]
        private UIScreenManager m_UIScreenManager;
        
        [SerializeField]
        private Camera m_MainCamera;
        
        [SerializeField]
        private MainCanvas m_MainCanvas;

        [SerializeField]
        private Nucleus.Hive.HiveManagerExtension m_Hive;

        [SerializeField]
        private GameSystemManager m_GameSystemManager;

        public override void InstallBindings()
        {
            Container.Bind<AppHub>()
                .FromInstance(m_Application);

            Container.Bind<AppHubEventGenerator>()
                .FromInstance(m_AppHubEventGenerator);
            
            Container.Bind<MainCanvas>()
                .FromInstance(m_MainCanvas);

            Container.Bind<GlobalWindowManager>()
                .FromInstance(m_GlobalDialogManager);

            Container.Bind<UIScreenManager>()
                .FromInstance(m_UIScreenManager);

            Container.Bind<Camera>()
                .FromInstance(m_MainCamera);

            // m_Hive is a HiveManagerExtension but is bound under the HiveManager type, so
            // requests for HiveManager receive it.
            Container.Bind<Jalnodor.Libraries.DarkMatter.Nucleus.Hive.HiveManager>()
                .FromInstance(m_Hive);

            Container.Bind<Manifest>()
                .FromInstance(Manifest.Instance);

            // GameData is constructed here with a SimpleCrypto rather than taken from the scene,
            // so every InstallBindings call produces a new instance.
            Container.Bind<GameData>()
                .FromInstance(new GameData(new SimpleCrypto("DATA_SECRET_PLACEHOLDER")));

            Container.Bind<GameSystemManager>()
                .FromInstance(m_GameSystemManager);
                
            m_GameSystemManager.InstallBindings(Container);

            // These explicit Inject calls come last so every binding above, including those added
            // by GameSystemManager, exists when their fields are filled.
            Container.Inject(m_Hive);
            
            Container.Inject(HttpRequestHelper.Dependencies);
        }
    }
}
