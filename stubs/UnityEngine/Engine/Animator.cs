// Stand-in for UnityEngine.Animator, Animation and StateMachineBehaviour: plain records of the parameters
// and state asked for (a trigger names the state it leads to); nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime;
        internal float m_Length;

        public float normalizedTime { get { return m_NormalizedTime; } }
        /// <summary>
        /// Always 1 here; Unity reports the playing state's speed.
        /// </summary>
        public float speed { get { return 1f; } }

        public bool IsName(string name) { return m_Name != null && (m_Name == name || m_Name.EndsWith("." + name, StringComparison.Ordinal)); }
    }

    public partial class Animator : Behaviour
    {
        private string m_State;
        private float m_NormalizedTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        public float speed { get; set; } = 1f;

        // A trigger takes the animator to the state of the same name.
        public void SetTrigger(string name) { Play(name); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        /// <summary>
        /// The hash becomes its decimal text as the state name, whereas Unity looks the state up by
        /// its hash.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { Play(stateNameHash.ToString(), layer, normalizedTime); }

        /// <summary>
        /// Does nothing here, while Unity advances the animation by the given time.
        /// </summary>
        public void Update(float deltaTime) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = m_NormalizedTime, m_Length = 1f };
        }
    }

    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed partial class Animation : Behaviour, System.Collections.IEnumerable
    {
        private readonly List<AnimationClip> m_Clips = new List<AnimationClip>();

        public AnimationClip clip { get; set; }

        public bool Play() { return clip != null; }
        public bool Play(string animation) { return true; }
        public void Stop() { }
        public void Stop(string name) { }
        public System.Collections.IEnumerator GetEnumerator() { return m_Clips.GetEnumerator(); }
    }
}
