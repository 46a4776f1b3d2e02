/*
 * Holds config data for the card table. VisualConfig gathers input settings for dragging,
 * scrolling, swiping, click frames, hand shifting and anchoring, plus dragThreshold, multi-touch
 * and fan layouts for the hand and kitty. AnimationConfig maps each GameSpeed to a SpeedConfig
 * that groups timings for shuffling, passing, playing, trick collection, AI pauses and effects.
 * Only FanConfig.GetResolution contains logic; it picks a fan layout that matches the main
 * camera's aspect ratio.
 */
using Hearts.InGame;
using Hearts.ScriptUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LanvaTia.App.Core.Data;

namespace Hearts.Config
{
  [DontSave]
  [Manifest]
  public class VisualConfig : IGlobalData
  {
    public CardConfig card;
    public FanConfig fan;
    public FanConfig kitty;
    public int dragThreshold;  
    public bool multiTouchEnabled;
  }

  [System.Serializable]
  public class CardConfig
  {
      public Drag drag;
      public DragPassThreshold dragPassThreshold;
      public Scroll scroll;
      public ClickFrame clickFrame;
      public Swipe swipe;
      public ShiftHand shiftHand;
      public Anchor anchor;
  }

  public class Drag
  {
      /// <summary>
      /// The cone angle and point describe a drag region, and min and threshold are distance limits
      /// for the drag.
      /// </summary>
      public float coneAngle;
      public Vector2 conePoint;
      public float min;
      public bool isStraight;
      public float threshold;
  }

  [System.Serializable]
  public class DragPassThreshold
  {
     public bool enable; 
  }

  public class ShiftHand
  {
     public bool enable; 
     public float amount; 
     public float time; 
  }

  [System.Serializable]
  public class Scroll
  {
      public bool enable;
  }

  public class Swipe
  {
      public bool enable;
      public float speed;
      public float angle;
  }

  public class ClickFrame
  {
      public bool enable;
  }

  public class Anchor
  {
      public bool enable;
      public float time;
      public Vector2 point;
  }

  [System.Serializable]
  public class FanConfig
  {
    [System.Serializable]
    public class Resolution
    {
      public string name;
      public float aspect;
      public float radius;
      public float arc;
      public float offset;
      public float maxLen;
      public float sizeCard;
      public float maxPerCard;
      public float maxPerCardScale;
    }

    [System.Serializable]
    public class CardSize
    {
      public float vertical;
      public float horizontal;
      public float scaleFactor;
    }
    
    /// <summary>
    /// Entries are matched against the camera aspect by GetResolution, so their order only matters
    /// when no entry fits.
    /// </summary>
    public List<Resolution> resolutions;
    public CardSize normal;
    /// <summary>
    /// Separate sizes let a highlighted card, its neighbours and the other cards be drawn at
    /// different scales.
    /// </summary>
    public CardSize hightLight;
    public CardSize nearHightLight;
    public CardSize noneHightLight;
    public List<string> orderSuits;
    public float rotation;

    /// <summary>
    /// Picks the entry with the largest aspect that does not exceed the camera's aspect. If none
    /// fits, it falls back to the last entry in list order. Example: aspects 1.33, 1.78, 2.0 with a
    /// camera at 1.9 give 1.78, and a camera at 1.2 gives 2.0. An empty list makes Last throw.
    /// </summary>
    public Resolution GetResolution()
    {
        var aspect = Camera.main.aspect;
        var r = resolutions.OrderByDescending(c => c.aspect).FirstOrDefault(c => c.aspect <= aspect);
        if (r == null)
            r = resolutions.Last();
        return r;
    }
  }
}

namespace Hearts.Config
{
  public class SpeedConfig
  {
    public CardShuffleAnimConfig cardShuffle;
    public CardPassAnimConfig cardPass;
    public CardPlayAnimConfig cardPlay;
    public TrickWonAnimConfig trickWon;
    public AIThinkTimeConfig aiThinkTime;
    public AIBiddingTurnTimeConfig aiBiddingTime;
    public AIBubbleTimeAnimConfig aiBubbleTime;
    public ShootTheMoonAnimConfig shootTheMoon;
    public SuitScaleAnimConfig suitScale;
    public FlyTrumpAnimConfig flyTrumpAnimConfig;
    public TimeShowFinalCard timeShowFinalCard;
  }

  public class SuitScaleAnimConfig
  {
    public float scaleUpTime;
    public float scaleDownTime;
    public float rippleEffectTimer;
  }

  public class CardShuffleAnimConfig
  {
      /// <summary>
      /// The deck is split into this many groups, each offset within the y and rotation ranges.
      /// </summary>
      public int numCardGroup;
      public FloatRange yOffsetRange;
      public FloatRange rotationOffsetRange;
      public float waitBetweenState;
      public float showTime;
      public float showOffsetY;
      public float separateTime;
      public float separateDistance;
      public float shuffleEachCardTime;
      public float dealCardMoveTime;
      public float dealCardDelayEachCard;
      public float cardOutOfScreenMoveTime;
  }

  [System.Serializable]
  public class CardPassAnimConfig
  {
      public float time;
      public FloatRange delay;
      public float rotationTime;
      public FloatRange rotation;
  }

  [System.Serializable]
  public class CardPlayAnimConfig
  {
    public float time;
    public float timePassCardToTheDealer;
  }

  [System.Serializable]
  public class FlyTrumpAnimConfig
  {
      public float time;
  }
  [System.Serializable]
  public class TimeShowFinalCard
  {
    public float timeAnim;
  }
  [System.Serializable]
  public class TrickWonAnimConfig
  {
    public float delay;
    public float collectCard;
    public float moveToSeat;
  }
  public class ShootTheMoonAnimConfig
  {
      public float appearTime;
      public float scaleTime;
      public float bulletShootDelay;
      public float bulletMoveTime;
      public float disappearTime;
      public float scaleUpDelay;
      public float waitTime;
  }

  [Manifest]
  [DontSave]
  public class AnimationConfig : IGlobalData
  {
    /// <summary>
    /// Keyed by GameSpeed, so GameSettingData.gameSpeed can select one full set of timings.
    /// </summary>
    public Dictionary<GameSpeed, SpeedConfig> speedAnim;
  }

}
