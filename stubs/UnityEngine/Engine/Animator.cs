// Stand-in for UnityEngine.Animator, Animation and StateMachineBehaviour: plain records of the parameters,
// triggers and state asked for; nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime;
        internal float m_Length;

        public int fullPathHash { get { return Animator.StringToHash(m_Name ?? string.Empty); } }
        public int shortNameHash { get { return fullPathHash; } }
        public int nameHash { get { return fullPathHash; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return 1f; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return false; } }
        public int tagHash { get { return 0; } }

        public bool IsName(string name) { return m_Name != null && (m_Name == name || m_Name.EndsWith("." + name, StringComparison.Ordinal)); }
        public bool IsTag(string tag) { return false; }
    }

    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        private readonly HashSet<string> m_Triggers = new HashSet<string>();
        private string m_State;
        private float m_NormalizedTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public int layerCount { get { return 1; } }
        public bool isInitialized { get { return true; } }

        // Stand-in only: the triggers set and not yet reset, in no particular order.
        public IEnumerable<string> ActiveTriggers { get { return m_Triggers; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = 17;
                foreach (char c in name) h = h * 31 + c;
                return h;
            }
        }

        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void SetTrigger(int id) { m_Triggers.Add(id.ToString()); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }
        public void ResetTrigger(int id) { m_Triggers.Remove(id.ToString()); }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetBool(int id, bool value) { m_Parameters[id.ToString()] = value; }
        public bool GetBool(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is bool b && b; }
        public bool GetBool(int id) { return GetBool(id.ToString()); }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public void SetFloat(int id, float value) { m_Parameters[id.ToString()] = value; }
        public float GetFloat(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public float GetFloat(int id) { return GetFloat(id.ToString()); }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public void SetInteger(int id, int value) { m_Parameters[id.ToString()] = value; }
        public int GetInteger(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
        public int GetInteger(int id) { return GetInteger(id.ToString()); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void Play(int stateNameHash, int layer, float normalizedTime) { Play(stateNameHash.ToString(), layer, normalizedTime); }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1, 0f); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer, 0f); }

        public void Update(float deltaTime) { }
        public void Rebind() { m_State = null; m_Triggers.Clear(); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = m_NormalizedTime, m_Length = 1f };
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }
        public bool IsInTransition(int layerIndex) { return false; }

        public T GetBehaviour<T>() where T : StateMachineBehaviour { return null; }
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return new T[0]; }
    }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed partial class Animation : Behaviour, System.Collections.IEnumerable
    {
        private readonly List<AnimationClip> m_Clips = new List<AnimationClip>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get { return false; } }
        public WrapMode wrapMode { get; set; }

        public bool Play() { return clip != null; }
        public bool Play(string animation) { return true; }
        public void Stop() { }
        public void Stop(string name) { }
        public bool IsPlaying(string name) { return false; }
        public void AddClip(AnimationClip clip, string newName) { m_Clips.Add(clip); }
        public int GetClipCount() { return m_Clips.Count; }
        public System.Collections.IEnumerator GetEnumerator() { return m_Clips.GetEnumerator(); }
    }
}
