/*
 * A hive bootstrap drone for DarkMatter. The hive calls PreInitialize during setup and forwards it
 * to the DarkMatter singleton. ProcessNode then calls Initialize synchronously and finishes within
 * the same step.
 */
using System;
using System.Collections;
using UnityEngine;
using Jalnodor.Libraries.DarkMatter.Nucleus.Hive;

namespace Jalnodor.Libraries.DarkMatter
{
    /// <summary>
    /// Bootstrap node that starts the DarkMatter core (user id, analytics) before the game service.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName = "Managers/DarkMatter/DarkMatter", fileName = "DarkMatter")]
    public class DarkMatterNode : HiveDrone
    {
        [NonSerialized]
        private float m_Progress;

        public override float processProgress
        {
            get { return m_Progress; }
        }

        public override void PreInitialize()
        {
            DarkMatter.Instance.PreInitialize();
        }

        public override IEnumerator ProcessNode(bool isRetry)
        {
            DarkMatter.Instance.Initialize();
            // Progress goes straight from 0 to 1. Nothing shown resets it, so on a retry it is
            // already 1 while Initialize runs again.
            m_Progress = 1f;
            yield break;
        }
    }
}
