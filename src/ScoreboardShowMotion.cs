using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shows a layer's panel by scaling it up from nothing and dismisses it by scaling it back down,
/// leaving the panel inactive. The layer itself stays active so it can run these coroutines.
/// </summary>
public class ScoreboardShowMotion : MonoBehaviour
{
    [SerializeField]
    private GameObject _panel;

    [SerializeField]
    private float _duration = 0.3f;

    public IEnumerator Show()
    {
        _panel.SetActive(true);
        _panel.transform.localScale = Vector3.zero;
        yield return _panel.transform.DOScale(1f, _duration).SetEase(Ease.OutBack).WaitForCompletion();
    }

    public IEnumerator Dismiss()
    {
        yield return _panel.transform.DOScale(0f, _duration).SetEase(Ease.InBack).WaitForCompletion();
        _panel.SetActive(false);
    }
}
