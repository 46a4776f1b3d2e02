/*
 * Serializable timing settings for AI players: FloatRange spans for bidding turns and think time,
 * plus bubble animation duration and bubble lifetimes.
 */
using Hearts.AI;
using Hearts.ScriptUtils;
using UnityEngine;
using LanvaTia.App.Core.Data;

namespace Hearts.Config
{
  [System.Serializable]
  public class AIBiddingTurnTimeConfig
  {
      public FloatRange time;
  }

  [System.Serializable]
  public class AIBubbleTimeAnimConfig
  {
      public float timeAnim;
      public float lifeTimePassCard;
      public float lifeTimeOrderUp;
  }

    [System.Serializable]
    public class AIThinkTimeConfig
    {
        public FloatRange time;
    }
}
