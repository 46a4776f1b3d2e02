// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are builder callbacks that the host registers by
// name (Register, stand-in only); LoadScene runs the builder at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public partial class SceneManager
    {
        private sealed class PendingLoad
        {
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        private static readonly List<KeyValuePair<string, Action<Scene>>> s_Registered = new List<KeyValuePair<string, Action<Scene>>>();
        private static readonly List<SceneData> s_Loaded = new List<SceneData>();
        private static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        private static SceneData s_Active;
        private static SceneData s_Building;
        private static SceneData s_DontDestroyOnLoad;
        private static SceneData s_Assets;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        // Stand-in only: makes a scene known by name. build(scene) makes the scene's objects (they belong to the
        // scene being loaded; their Awake/OnEnable run after build returns, in [DefaultExecutionOrder] order).
        // The build index is the order of registration.
        public static void Register(string name, Action<Scene> build)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("scene name is empty");
            int i = s_Registered.FindIndex(kv => kv.Key == name);
            if (i >= 0) s_Registered[i] = new KeyValuePair<string, Action<Scene>>(name, build);
            else s_Registered.Add(new KeyValuePair<string, Action<Scene>>(name, build));
        }

        // Stand-in only: whether a scene of that name is registered.
        public static bool IsRegistered(string name) { return s_Registered.Any(kv => kv.Key == name); }

        public static int sceneCount { get { return s_Loaded.Count; } }

        public static Scene GetSceneAt(int index) { return new Scene(s_Loaded[index]); }

        public static Scene GetSceneByName(string name)
        {
            // Matches only the exact registered name, whereas Unity also accepts a scene path
            // here.
            return new Scene(s_Loaded.FirstOrDefault(s => s.Name == name));
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return new Scene(s_Loaded.FirstOrDefault(s => s.BuildIndex == buildIndex));
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { Enqueue(sceneName, mode); }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.m_Data == null || !scene.m_Data.IsLoaded || s_Loaded.Count <= 1)
            {
                Debug.LogError("Unloading the last loaded scene " + scene.name + " is not supported");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            // Destroys the scene's objects and completes the operation at once, whereas in Unity
            // the unload runs over later frames and the operation finishes only then.
            Unload(scene.m_Data);
            if (s_Active == scene.m_Data)
            {
                s_Active = s_Loaded.FirstOrDefault();
            }
            op.SetDone();
            return op;
        }

        /// <summary>
        /// The options are ignored here, whereas with UnloadAllEmbeddedSceneObjects Unity also
        /// unloads objects loaded from the scene's file, beyond its hierarchy.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options) { return UnloadSceneAsync(scene); }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName) { return UnloadSceneAsync(sceneName) != null; }

        // ------------------------------------------------------------ stand-in internals

        private static AsyncOperation Enqueue(string name, LoadSceneMode mode)
        {
            if (name == null) return null;
            if (!IsRegistered(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings (not registered with SceneManager.Register)");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new PendingLoad { Name = name, Mode = mode, Operation = op });
            return op;
        }

        private static SceneData ActiveScene()
        {
            if (s_Active == null)
            {
                // Objects made before any scene load belong to an untitled first scene, as in a player whose
                // first scene is empty.
                s_Active = new SceneData("Untitled", -1) { IsLoaded = true };
                s_Loaded.Add(s_Active);
            }
            return s_Active;
        }

        internal static SceneData SceneForNewObjects() { return s_Building ?? ActiveScene(); }

        // Where assets (prefabs, bundle placeholders) live: outside every scene.
        internal static SceneData AssetScene()
        {
            if (s_Assets == null) s_Assets = new SceneData("(assets)", -1) { IsAsset = true };
            return s_Assets;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (s_DontDestroyOnLoad == null) s_DontDestroyOnLoad = new SceneData("DontDestroyOnLoad", -1) { IsLoaded = true };
            Lifecycle.SetSceneRecursive(root, s_DontDestroyOnLoad);
        }

        // Called by PlayerLoop.Frame(): carries out the loads asked for since the last frame.
        internal static void ProcessPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                PendingLoad p = s_Pending[0];
                if (!p.Operation.allowSceneActivation)
                {
                    p.Operation.progress = 0.9f;
                    return;
                }
                s_Pending.RemoveAt(0);
                Load(p);
            }
        }

        private static void Load(PendingLoad p)
        {
            Action<Scene> build = s_Registered.First(kv => kv.Key == p.Name).Value;
            int buildIndex = s_Registered.FindIndex(kv => kv.Key == p.Name);
            if (p.Mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in s_Loaded.ToArray()) Unload(old);
                s_Active = null;
            }
            SceneData data = new SceneData(p.Name, buildIndex) { IsLoaded = true };
            s_Loaded.Add(data);
            SceneData previousActive = s_Active;
            if (p.Mode == LoadSceneMode.Single || s_Active == null) s_Active = data;
            Scene scene = new Scene(data);

            SceneData outer = s_Building;
            s_Building = data;
            try
            {
                Lifecycle.Build(() =>
                {
                    try { build(scene); }
                    catch (Exception e) { Debug.LogException(e); }
                });
            }
            finally
            {
                s_Building = outer;
            }
            if (p.Mode == LoadSceneMode.Single) Time.MarkLevelLoad();

            if (previousActive != s_Active)
            {
                Action<Scene, Scene> changed = activeSceneChanged;
                if (changed != null) Safe(() => changed(new Scene(previousActive), new Scene(s_Active)));
            }
            Action<Scene, LoadSceneMode> loaded = sceneLoaded;
            if (loaded != null) Safe(() => loaded(scene, p.Mode));
            p.Operation.SetDone();
        }

        private static void Unload(SceneData data)
        {
            foreach (GameObject root in Lifecycle.RootsOf(data)) Lifecycle.DestroyNow(root);
            data.IsLoaded = false;
            s_Loaded.Remove(data);
            Action<Scene> h = sceneUnloaded;
            if (h != null) Safe(() => h(new Scene(data)));
        }

        private static void Safe(Action a)
        {
            foreach (Delegate d in a.GetInvocationList())
            {
                try { ((Action)d)(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void ResetState()
        {
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = null;
            s_Building = null;
            s_DontDestroyOnLoad = null;
            s_Assets = null;
        }
    }
}
