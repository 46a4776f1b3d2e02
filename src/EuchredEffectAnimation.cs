using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shows the effect for a bid that was set, for a fixed time, then hides it and calls onEffectDone.
/// </summary>
public class EuchredEffectAnimation : MonoBehaviour
{
    public GameObject effect;
    public float duration = 1.5f;

    public Action onEffectDone;

    public void ShowEuchredEffect()
    {
        effect.SetActive(true);
        effect.transform.localScale = Vector3.zero;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(effect.transform.DOScale(1f, 0.3f));
        sequence.AppendInterval(duration);
        sequence.OnComplete(() =>
        {
            effect.SetActive(false);
            if (onEffectDone != null)
            {
                onEffectDone();
            }
        });
    }
}
