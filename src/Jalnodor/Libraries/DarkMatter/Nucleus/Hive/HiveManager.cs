using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalnodor.Libraries.DarkMatter.Nucleus.Hive
{
    /// <summary>
    /// Runs the bootstrap drones one after another, each after the drones its typeDependencies
    /// name, reports the weighted progress of the whole queue every frame and signals when the
    /// queue is done.
    /// </summary>
    public class HiveManager : ScriptableObject
    {
        [SerializeField]
        protected List<HiveDrone> nodes = new List<HiveDrone>();

        public event Action onInitializationComplete;

        public event Action<float> onProcessProgressUpdated;

        [NonSerialized]
        private HiveRunner m_Runner;

        [NonSerialized]
        private List<HiveDrone> m_Queue;

        /// <summary>
        /// Orders the drones, pre-initializes each and starts the queue.
        /// </summary>
        public virtual void Initialize()
        {
            GameObject runnerObject = new GameObject("Hive");
            DontDestroyOnLoad(runnerObject);
            m_Runner = runnerObject.AddComponent<HiveRunner>();

            m_Queue = OrderByDependencies(nodes);
            foreach (HiveDrone drone in m_Queue)
            {
                drone.SetRunner(m_Runner);
                drone.PreInitialize();
            }

            m_Runner.StartCoroutine(ProcessQueue(false));
        }

        /// <summary>
        /// Runs the whole queue again, each drone told that it is a retry; preInitialize also runs
        /// their PreInitialize first.
        /// </summary>
        public void RetryQueue(bool preInitialize)
        {
            if (preInitialize)
            {
                m_Queue.ForEach(drone => drone.PreInitialize());
            }
            m_Runner.StartCoroutine(ProcessQueue(true));
        }

        IEnumerator ProcessQueue(bool isRetry)
        {
            foreach (HiveDrone drone in m_Queue)
            {
                Debug.Log("Hive: " + drone.GetType().Name + " started.");
                bool done = false;
                m_Runner.StartCoroutine(Process(drone, isRetry, () => done = true));
                while (!done)
                {
                    UpdateProgress();
                    yield return null;
                }
                UpdateProgress();
                Debug.Log("Hive: " + drone.GetType().Name + " done.");
            }

            if (onInitializationComplete != null)
            {
                onInitializationComplete();
            }
        }

        IEnumerator Process(HiveDrone drone, bool isRetry, Action onDone)
        {
            yield return drone.ProcessNode(isRetry);
            onDone();
        }

        void UpdateProgress()
        {
            float total = 0f;
            float done = 0f;
            foreach (HiveDrone drone in m_Queue)
            {
                total += drone.processWeight;
                done += drone.processWeight * Mathf.Clamp01(drone.processProgress);
            }
            if (onProcessProgressUpdated != null)
            {
                onProcessProgressUpdated(total > 0f ? done / total : 1f);
            }
        }

        /// <summary>
        /// Keeps the given order except that a drone moves behind every drone of a type it
        /// depends on.
        /// </summary>
        static List<HiveDrone> OrderByDependencies(List<HiveDrone> drones)
        {
            List<HiveDrone> ordered = new List<HiveDrone>();
            List<HiveDrone> waiting = new List<HiveDrone>(drones);
            while (waiting.Count > 0)
            {
                HiveDrone ready = waiting.Find(drone => Array.TrueForAll(drone.typeDependencies,
                    type => !waiting.Exists(other => other != drone && type.IsInstanceOfType(other))));
                if (ready == null)
                {
                    throw new InvalidOperationException("Hive drones depend on each other in a circle.");
                }
                waiting.Remove(ready);
                ordered.Add(ready);
            }
            return ordered;
        }
    }
}
