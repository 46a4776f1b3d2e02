/*
 * Runs the ad adapter's setup as a node of the hive startup. PreInitialize forwards to the
 * serialized AdSystemAdapter, and ProcessNode calls its Initialize synchronously, reporting
 * progress 0 before and 1 after, then yields once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalnodor.Libraries.DarkMatter.Nucleus.Hive;

namespace Jalnodor.Libraries.DarkMatter.Ads
{
  [System.Serializable]
  [CreateAssetMenu(menuName = "Managers/DarkMatter/Ads", fileName = "Ads")]
  public class AdsNode : HiveDrone
  {
    [SerializeField]
    AdSystemAdapter m_ads;

    [System.NonSerialized]
    private float m_Progress;
    public override float processProgress
    {
      get { return m_Progress; }
    }
    
    public override void PreInitialize() {
      m_ads.PreInitialize();
    }

    public override IEnumerator ProcessNode(bool isRetrying)
    {
      m_Progress = 0f;
      
      m_ads.Initialize();
      
      m_Progress = 1f;
      yield return null;
    }

    public override System.Type[] typeDependencies {
      get {
        // GameServiceNode is the only dependency listed.
        return new System.Type[] { typeof(GameServiceNode) };
      }
    }
  }

}
