/*
 * Wraps a UIWindow holding a progress bar. Once the window has been presented, it initializes the
 * bar and passes on the bar's events. When the bar's animation finishes, it reports LoaderComplete
 * and removes the window. Once the removal completes, it raises OnLoadingScreenRemoved and then
 * drops every subscriber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using LanvaTia.Widget;

namespace LanvaTia.App.Core
{
    public class LoadingScreen : MonoBehaviour
    {
        [Inject]
        private AppHubEventGenerator m_AppHubEventGenerator;

        [SerializeField]
        private UIWindow m_Window;

        [SerializeField]
        private WProgressBar m_ProgressBar;

        public event Action OnLoadingScreenRemoved;

        public event WProgressBar.ActionProgressBarChanged OnProgressBarChanged;

        public event WProgressBar.ActionProgressBarAnimationFinished OnProgressBarAnimationFinished;

        // Use this for initialization
        void Start()
        {
            // Subscribed in Start, so the window must be presented after this runs or the bar is
            // never initialized or hooked up.
            m_Window.OnPresentComplete += OnWindowPresent;
            m_Window.OnRemoveComplete += OnWindowRemoved;
        }

        void OnWindowPresent()
        {
            m_ProgressBar.Initialize();

            m_ProgressBar.OnProgressBarChanged += ProgressBarChanged;
            m_ProgressBar.OnProgressBarAnimationFinished += ProgressBarAnimationFinished;
        }

        void OnWindowRemoved()
        {
            if (OnLoadingScreenRemoved != null)
                OnLoadingScreenRemoved();

            // Cleared after firing, so each subscriber runs at most once.
            OnLoadingScreenRemoved = null;

            if(m_ProgressBar != null)
            {
                m_ProgressBar.OnProgressBarChanged -= ProgressBarChanged;
                m_ProgressBar.OnProgressBarAnimationFinished -= ProgressBarAnimationFinished;
            }
           

            // Subscribers are dropped here too, so anyone using the screen again must subscribe
            // again.
            OnProgressBarChanged = null;
            OnProgressBarAnimationFinished = null;
        }

        public void UpdateProgress(float progress)
        {
            m_ProgressBar.SetProgress(progress);
        }

        void ProgressBarChanged(WProgressBar src, float currentValue, float newValue, float maxValue)
        {
            if (OnProgressBarChanged != null)
                OnProgressBarChanged(src, currentValue, newValue, maxValue);
        }

        void ProgressBarAnimationFinished(WProgressBar src)
        {
            if (OnProgressBarAnimationFinished != null)
                OnProgressBarAnimationFinished(src);

            // Runs each time the bar's animation finishes, reporting completion and starting the
            // window's removal.
            m_AppHubEventGenerator.LoaderComplete();
            m_Window.Remove(null);
        }
    }
}
