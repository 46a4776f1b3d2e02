// Stand-in for UnityEngine.SceneManagement.Scene: a handle on a scene that the host registered by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        private static int s_LastHandle;

        public readonly int Handle;
        public readonly string Name;
        public readonly int BuildIndex;
        public bool IsLoaded;
        public bool IsAsset;

        public SceneData(string name, int buildIndex)
        {
            Handle = ++s_LastHandle;
            Name = name;
            BuildIndex = buildIndex;
        }
    }

    public partial struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public int handle { get { return m_Data != null ? m_Data.Handle : 0; } }
        public string name { get { return m_Data != null ? m_Data.Name : null; } }
        public bool isLoaded { get { return m_Data != null && m_Data.IsLoaded; } }

        public bool IsValid() { return m_Data != null; }

        public GameObject[] GetRootGameObjects()
        {
            // An invalid scene gives an empty array and an unloaded scene is not checked, while
            // Unity throws an ArgumentException for a scene that is not loaded.
            return m_Data != null ? Lifecycle.RootsOf(m_Data).ToArray() : new GameObject[0];
        }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Data == rhs.m_Data; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Data != rhs.m_Data; }
        public bool Equals(Scene other) { return m_Data == other.m_Data; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return handle; }
        public override string ToString() { return name ?? "(invalid scene)"; }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public enum UnloadSceneOptions
    {
        None = 0,
        UnloadAllEmbeddedSceneObjects = 1
    }
}
