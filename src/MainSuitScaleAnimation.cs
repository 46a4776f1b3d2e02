using DG.Tweening;
using Hearts.Config;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Sound;
using UnityEngine;

/// <summary>
/// Scales the played card's main suit icon up and back down with the timings of the game speed,
/// then reports and removes itself.
/// </summary>
public class MainSuitScaleAnimation : MonoBehaviour
{
    public delegate void EventOnAnimationDone();

    public event EventOnAnimationDone OnAnimationDone;

    public float scale = 1.5f;

    public virtual void StartAnimation(GameObject card, GameObject suit, GameData gameData, AudioManager audioManager)
    {
        SuitScaleAnimConfig config = gameData.SpeedConfig().suitScale;
        Vector3 from = suit.transform.localScale;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(suit.transform.DOScale(from * scale, config.scaleUpTime));
        sequence.AppendInterval(config.rippleEffectTimer);
        sequence.Append(suit.transform.DOScale(from, config.scaleDownTime));
        sequence.OnComplete(Done);
    }

    protected void Done()
    {
        if (OnAnimationDone != null)
        {
            OnAnimationDone();
        }
        Destroy(gameObject);
    }
}
