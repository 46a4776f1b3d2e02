// Stand-in for Zenject's SceneContext, ProjectContext and ZenjectBinding: a scene's context makes the scene's
// container (a child of the project's, or of the container that loaded the scene), binds the components its
// ZenjectBindings name, runs its installers and injects the scene's objects before their Awake.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    /// <summary>
    /// One per scene: put it on a root object of the scene (its Awake runs before the other objects' Awake), with
    /// the scene's installers in Installers / ScriptableObjectInstallers.
    /// </summary>
    [DefaultExecutionOrder(-9999)]
    public partial class SceneContext : MonoBehaviour
    {
        [SerializeField]
        private List<MonoInstaller> _monoInstallers = new List<MonoInstaller>();

        [SerializeField]
        private List<ScriptableObjectInstaller> _scriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        [SerializeField]
        private bool _autoRun = true;

        [NonSerialized]
        private DiContainer _container;

        [NonSerialized]
        private bool _hasInstalled;

        [NonSerialized]
        private bool _hasResolved;

        public List<MonoInstaller> Installers
        {
            get { return _monoInstallers; }
            set { _monoInstallers = value ?? new List<MonoInstaller>(); }
        }

        public List<ScriptableObjectInstaller> ScriptableObjectInstallers
        {
            get { return _scriptableObjectInstallers; }
            set { _scriptableObjectInstallers = value ?? new List<ScriptableObjectInstaller>(); }
        }

        /// <summary>When false, the host calls Run() itself.</summary>
        public bool AutoRun
        {
            get { return _autoRun; }
            set { _autoRun = value; }
        }

        public DiContainer Container
        {
            get { return _container; }
        }

        public bool HasInstalled
        {
            get { return _hasInstalled; }
        }

        public bool HasResolved
        {
            get { return _hasResolved; }
        }

        private void Awake()
        {
            if (_autoRun) Run();
        }

        public void Run()
        {
            Install();
            Resolve();
        }

        /// <summary>
        /// Makes the container (parents and extra bindings as the ZenjectSceneLoader that loaded this scene asked,
        /// else the project's container as parent), runs the installers, then injects every MonoBehaviour of the
        /// scene (inactive ones too).
        /// </summary>
        public void Install()
        {
            if (_hasInstalled) return;
            _hasInstalled = true;
            Scene scene = gameObject.scene;
            SceneSetup setup = SceneSetup.Take(scene.name);
            _container = SceneSetup.MakeContainer(setup, scene);
            _container.Bind<SceneContext>().FromInstance(this);
            if (setup != null && setup.ExtraBindings != null) setup.ExtraBindings(_container);
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                foreach (ZenjectBinding binding in root.GetComponentsInChildren<ZenjectBinding>(true)) binding.Bind(_container);
            }
            foreach (ScriptableObjectInstaller installer in _scriptableObjectInstallers)
            {
                if (installer != null) _container.Install(installer);
            }
            foreach (MonoInstaller installer in _monoInstallers)
            {
                if (installer != null) _container.Install(installer);
            }
            if (setup != null && setup.ExtraBindingsLate != null) setup.ExtraBindingsLate(_container);
            HashSet<MonoInstaller> installers = new HashSet<MonoInstaller>(_monoInstallers);
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (mb == null || mb == this || (mb is MonoInstaller && installers.Contains((MonoInstaller)mb))) continue;
                    _container.Inject(mb);
                }
            }
        }

        /// <summary>Injects queued objects, resolves NonLazy bindings and runs IInitializable.Initialize().</summary>
        public void Resolve()
        {
            if (_hasResolved) return;
            _hasResolved = true;
            _container.ResolveRoots();
        }
    }

    /// <summary>
    /// The root context: its container is the parent of every scene context that was not loaded as a child or a
    /// sibling. Made on first use, on an object kept across scene loads.
    /// </summary>
    public partial class ProjectContext : MonoBehaviour
    {
        [NonSerialized]
        private static ProjectContext s_Instance;

        [NonSerialized]
        private DiContainer _container;

        public static ProjectContext Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject("ProjectContext");
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<ProjectContext>();
                }
                return s_Instance;
            }
        }

        public static bool HasInstance
        {
            get { return s_Instance != null; }
        }

        public DiContainer Container
        {
            get
            {
                if (_container == null) _container = new DiContainer();
                return _container;
            }
        }

        /// <summary>Stand-in helper: runs an installer (e.g. a ScriptableObjectInstaller) on the project's container.</summary>
        public void Install(IInstaller installer)
        {
            Container.Install(installer);
        }
    }

    /// <summary>Binds the given components of a scene into the scene's container (as their own type, or their base type).</summary>
    public partial class ZenjectBinding : MonoBehaviour
    {
        public enum BindTypes
        {
            Self,
            BaseType
        }

        [SerializeField]
        private Component[] _components = new Component[0];

        [SerializeField]
        private BindTypes _bindType;

        public Component[] Components
        {
            get { return _components; }
            set { _components = value ?? new Component[0]; }
        }

        public BindTypes BindType
        {
            get { return _bindType; }
            set { _bindType = value; }
        }

        internal void Bind(DiContainer container)
        {
            foreach (Component c in _components)
            {
                if (c != null) container.Bind(_bindType == BindTypes.BaseType ? c.GetType().BaseType : c.GetType()).FromInstance(c);
            }
        }
    }
}
