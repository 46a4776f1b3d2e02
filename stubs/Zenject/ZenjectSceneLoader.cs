// Stand-in for Zenject's ZenjectSceneLoader: loads a scene through SceneManager, and the scene's container is
// made as asked (a child of the loading container, a sibling of it, or under the project's container) with the
// extra bindings given.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public enum LoadSceneContainerMode
    {
        None,
        Child,
        Sibling
    }

    public partial class ZenjectSceneLoader
    {
        private readonly DiContainer _container;

        /// <summary>A loader whose Child mode makes loaded scenes' containers children of this container.</summary>
        public ZenjectSceneLoader(DiContainer container)
        {
            _container = container;
        }

        public void LoadScene(string sceneName, LoadSceneMode loadMode = LoadSceneMode.Single,
            Action<DiContainer> extraBindings = null, LoadSceneContainerMode containerMode = LoadSceneContainerMode.None,
            Action<DiContainer> extraBindingsLate = null)
        {
            Prepare(sceneName, loadMode, extraBindings, containerMode, extraBindingsLate);
            SceneManager.LoadScene(sceneName, loadMode);
        }

        /// <summary>Loads the scene additively (the scene appears at the start of the next frame).</summary>
        public void LoadSceneAdditive(string sceneName, LoadSceneContainerMode containerMode = LoadSceneContainerMode.None,
            Action<DiContainer> extraBindings = null)
        {
            LoadScene(sceneName, LoadSceneMode.Additive, extraBindings, containerMode);
        }

        private void Prepare(string sceneName, LoadSceneMode loadMode, Action<DiContainer> extraBindings,
            LoadSceneContainerMode containerMode, Action<DiContainer> extraBindingsLate)
        {
            if (loadMode == LoadSceneMode.Single && containerMode != LoadSceneContainerMode.None)
            {
                Debug.LogError("ZenjectSceneLoader: a scene loaded with LoadSceneMode.Single unloads its parent's scene; "
                    + "its container is made under the project's container instead");
                containerMode = LoadSceneContainerMode.None;
            }
            DiContainer[] parents;
            switch (containerMode)
            {
                case LoadSceneContainerMode.Child:
                    parents = new[] { _container };
                    break;
                case LoadSceneContainerMode.Sibling:
                    parents = _container.ParentContainers;
                    break;
                default:
                    parents = null;
                    break;
            }
            SceneSetup.Add(sceneName, new SceneSetup
            {
                Parents = parents,
                ExtraBindings = extraBindings,
                ExtraBindingsLate = extraBindingsLate
            });
        }
    }

    // What a ZenjectSceneLoader asked for a scene it loads, kept by scene name until the scene's SceneContext (or,
    // for a scene without one, the sceneLoaded hook here) takes it.
    internal sealed partial class SceneSetup
    {
        private static readonly Dictionary<string, Queue<SceneSetup>> s_Pending = new Dictionary<string, Queue<SceneSetup>>();
        private static bool s_Hooked;

        public DiContainer[] Parents;
        public Action<DiContainer> ExtraBindings;
        public Action<DiContainer> ExtraBindingsLate;

        public static void Add(string sceneName, SceneSetup setup)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                SceneManager.sceneLoaded += OnSceneLoaded;
                PlayerLoop.AfterReset += () => s_Pending.Clear();
            }
            Queue<SceneSetup> queue;
            if (!s_Pending.TryGetValue(sceneName, out queue))
            {
                queue = new Queue<SceneSetup>();
                s_Pending[sceneName] = queue;
            }
            queue.Enqueue(setup);
        }

        public static SceneSetup Take(string sceneName)
        {
            Queue<SceneSetup> queue;
            if (sceneName == null || !s_Pending.TryGetValue(sceneName, out queue) || queue.Count == 0) return null;
            SceneSetup setup = queue.Dequeue();
            if (queue.Count == 0) s_Pending.Remove(sceneName);
            return setup;
        }

        public static DiContainer MakeContainer(SceneSetup setup, Scene scene)
        {
            DiContainer[] parents = setup != null && setup.Parents != null ? setup.Parents : new[] { ProjectContext.Instance.Container };
            return new DiContainer(parents) { Scene = scene };
        }

        // A scene loaded through ZenjectSceneLoader that has no SceneContext: its objects are injected once loaded
        // (after their Awake, as nothing ran before it).
        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                if (root.GetComponentInChildren<SceneContext>(true) != null) return;
            }
            SceneSetup setup = Take(scene.name);
            if (setup == null) return;
            DiContainer container = MakeContainer(setup, scene);
            if (setup.ExtraBindings != null) setup.ExtraBindings(container);
            if (setup.ExtraBindingsLate != null) setup.ExtraBindingsLate(container);
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                container.InjectGameObject(root);
            }
            container.ResolveRoots();
        }
    }
}
