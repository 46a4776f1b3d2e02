/*
 * Scales the owner GameObject with a DOTween tween and finishes the PlayMaker action once every
 * tween it started has completed. OnEnter kills earlier tweens on the transform, builds the target
 * scale and starts the tween. It then gives each tween in _tweens the same delay, ease and
 * completion callback. OnTweenComplete removes the finished tween, and CheckFinish finishes the
 * action when no incomplete tween is left in the list.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class DoTweenScale : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;

        public Space space;

        [TooltipAttribute("Move To a transform position.")]
        public FsmGameObject transform;

        public FsmVector3 scale;

        [TooltipAttribute("The time in seconds the animation will take to complete.")]
        public FsmFloat duration;

        [TooltipAttribute("The time in seconds the animation will wait before beginning.")]
        public FsmFloat delay;

        public Ease ease = Ease.Linear;

        /// <summary>
        /// Holds the tweens started by the current OnEnter; it is emptied on each entry and again
        /// when the action finishes.
        /// </summary>
        readonly List<Tween> _tweens = new List<Tween>();

        #region FsmStateAction

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);

            if (go == null)
            {
                Finish();
                return;
            }

            var tr = go.transform;
            tr.DOKill();

            _tweens.Clear();

            // http://dotween.demigiant.com/documentation.php
            var world = space == Space.World;

            // Example: scale (1,1,1) with a destination whose localScale is (2,2,2) in Self space
            // gives a target of (3,3,3); World space adds lossyScale instead.
            var value = scale.IsNone ? Vector3.one : scale.Value;
            var time = duration.IsNone ? 0f : duration.Value;
            var delay = this.delay.IsNone ? 0f : this.delay.Value;

            // Destination transform
            if (!transform.IsNone && transform.Value)
            {
                var t = transform.Value.transform;
                value += world ? t.lossyScale : t.localScale;
            }
            // End of Destination transform

            if (!scale.IsNone)
            {
                // No tween is created when scale is None, so the list stays empty.
                var tw = tr.DOScale(value, time);

                _tweens.Add(tw);
            }

            foreach (var t in _tweens)
            {
                var tw = t;

                tw.SetDelay(delay)
                    .SetEase(ease)
                    .OnComplete(() => OnTweenComplete(tw));
            }

            CheckFinish();
        }

        private void OnTweenComplete(Tween tween)
        {
            _tweens.Remove(tween);
            CheckFinish();
        }

        private void CheckFinish()
        {
            // All over an empty list is true, so with no tween the action finishes during OnEnter.
            var complete = _tweens.All(TweenExtensions.IsComplete);

            if (!complete) return;

            _tweens.Clear();
            Finish();
        }

        public override void OnExit()
        {
        }

        #endregion FsmStateAction
    }
}
