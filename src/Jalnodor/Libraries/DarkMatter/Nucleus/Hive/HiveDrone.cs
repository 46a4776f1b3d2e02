using System;
using System.Collections;
using UnityEngine;

namespace Jalnodor.Libraries.DarkMatter.Nucleus.Hive
{
    /// <summary>
    /// One step of the hive's bootstrap queue. A drone runs after every drone whose type is in its
    /// typeDependencies, and its progress counts by its processWeight.
    /// </summary>
    public abstract class HiveDrone : ScriptableObject
    {
        [NonSerialized]
        private MonoBehaviour m_Runner;

        public abstract float processProgress { get; }

        public virtual float processWeight
        {
            get { return 1f; }
        }

        public virtual Type[] typeDependencies
        {
            get { return new Type[0]; }
        }

        public virtual void PreInitialize()
        {
        }

        /// <summary>
        /// isRetry is true when the hive runs its queue again after a first run.
        /// </summary>
        public abstract IEnumerator ProcessNode(bool isRetry);

        /// <summary>
        /// Runs the routine on the hive's runner, so a drone can wait across frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return m_Runner.StartCoroutine(routine);
        }

        internal void SetRunner(MonoBehaviour runner)
        {
            m_Runner = runner;
        }
    }
}
