using DG.Tweening;
using Hearts.Config;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Sound;
using UnityEngine;

/// <summary>
/// Marks the card that broke its suit: the suit icon shakes, then the animation reports and
/// removes itself.
/// </summary>
public class BrokenHeartAnimation : MainSuitScaleAnimation
{
    public override void StartAnimation(GameObject card, GameObject suit, GameData gameData, AudioManager audioManager)
    {
        SuitScaleAnimConfig config = gameData.SpeedConfig().suitScale;
        card.transform.DOShakePosition(config.scaleUpTime + config.scaleDownTime, 0.1f).OnComplete(Done);
    }
}
