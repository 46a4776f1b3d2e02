using UnityEngine;
using UnityEngine.UI;

namespace LanvaTia.Widget
{
    /// <summary>
    /// A bar that moves at a fixed speed toward the progress it is given. Each new progress is
    /// reported; once the bar shows the whole, its animation is reported finished.
    /// </summary>
    public class WProgressBar : UIWidget
    {
        public delegate void ActionProgressBarChanged(WProgressBar src, float currentValue, float newValue, float maxValue);

        public delegate void ActionProgressBarAnimationFinished(WProgressBar src);

        public event ActionProgressBarChanged OnProgressBarChanged;

        public event ActionProgressBarAnimationFinished OnProgressBarAnimationFinished;

        /// <summary>
        /// The filled part of the bar.
        /// </summary>
        [SerializeField]
        private Image m_Fill;

        [SerializeField]
        private float m_MaxValue = 1f;

        /// <summary>
        /// How much of the whole the bar moves per second.
        /// </summary>
        [SerializeField]
        private float m_Speed = 1f;

        private float m_Value;
        private float m_Target;
        private bool m_Finished = true;

        public void Initialize()
        {
            m_Value = 0f;
            m_Target = 0f;
            m_Finished = false;
            m_Fill.fillAmount = 0f;
        }

        public void SetProgress(float progress)
        {
            float newValue = Mathf.Clamp(progress, 0f, m_MaxValue);
            if (newValue == m_Target)
            {
                return;
            }
            if (OnProgressBarChanged != null)
            {
                OnProgressBarChanged(this, m_Value, newValue, m_MaxValue);
            }
            m_Target = newValue;
        }

        internal override void OnWidgetAwake()
        {
        }

        internal override void OnWidgetStart()
        {
        }

        internal override void UpdateWidget()
        {
            if (m_Finished)
            {
                return;
            }
            m_Value = Mathf.MoveTowards(m_Value, m_Target, m_Speed * m_MaxValue * Time.deltaTime);
            m_Fill.fillAmount = m_Value / m_MaxValue;
            if (m_Value >= m_MaxValue)
            {
                m_Finished = true;
                if (OnProgressBarAnimationFinished != null)
                {
                    OnProgressBarAnimationFinished(this);
                }
            }
        }

        internal override void UpdateWidgetSkin(WidgetSkin aWidgetSkin)
        {
        }
    }
}
