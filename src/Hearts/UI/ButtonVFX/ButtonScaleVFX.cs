using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hearts.UI.ButtonVFX
{
    /// <summary>
    /// Shrinks the button while pressed and springs it back on release; does nothing while
    /// disabled.
    /// </summary>
    public class ButtonScaleVFX : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public float pressedScale = 0.9f;
        public float time = 0.1f;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (enabled)
            {
                transform.DOScale(pressedScale, time);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (enabled)
            {
                transform.DOScale(1f, time);
            }
        }
    }
}
