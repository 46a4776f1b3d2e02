// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: chained settings (SetEase, SetDelay,
// OnComplete ...), Sequence building (Append, Join, Insert ...) and control (Play, Pause, Kill, Complete ...).
using System;
using System.Collections;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            t.customEase = null;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.startupDone) t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }

        // Tweens from the given value to where the target is now.
        public static T From<T>(this T t) where T : Tweener { if (t != null && !t.startupDone) t.isFrom = true; return t; }
        /// <summary>
        /// The target keeps its value until the tween starts, after any delay. DOTween's From moves
        /// the target to the from value at once.
        /// </summary>
        public static T From<T>(this T t, bool isRelative) where T : Tweener
        {
            if (t != null && !t.startupDone)
            {
                t.isFrom = true;
                t.isRelative = isRelative;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) { s.DoAppend(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.DoJoin(t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.DoInsert(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.DoAppendInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.DoInsertCallback(s.duration, callback); return s; }
    }

    public static partial class TweenExtensions
    {
        public static void Complete(this Tween t) { Complete(t, false); }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t == null || !t.active) return;
            if (t.sequenceParent != null)
            {
                UnityEngine.Debug.LogWarning("DOTween: a tween nested in a Sequence can't be controlled on its own");
                return;
            }
            // withCallbacks is ignored because DoComplete always gets true, so a Sequence's
            // inserted callbacks fire. In DOTween, false skips those internal callbacks.
            t.DoComplete(true);
        }

        public static void Kill(this Tween t, bool complete = false) { DOTween.KillTween(t, complete); }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.sequenceParent != null || t.isComplete || t.isPlaying) return t;
            t.isPlaying = true;
            t.Fire(t.onPlay);
            return t;
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            bool wasComplete = t.isComplete;
            t.ResetForLoop();
            if (t.startupDone) t.Goto(includeDelay ? 0f : t.delay);
            t.isPlaying = true;
            if (wasComplete) t.Fire(t.onPlay);
        }

        public static bool IsComplete(this Tween t) { return t != null && t.active && t.isComplete; }

        public static YieldInstruction WaitForCompletion(this Tween t) { return new TweenWait(() => t.active && !t.isComplete); }
    }

    // Waits (in a coroutine) while a condition on a tween holds.
    internal sealed class TweenWait : AsyncOperation
    {
        internal TweenWait(Func<bool> keepWaiting)
        {
            if (!keepWaiting())
            {
                SetDone();
                return;
            }
            Action check = null;
            check = () =>
            {
                if (keepWaiting()) return;
                PlayerLoop.FrameUpdate -= check;
                SetDone();
            };
            PlayerLoop.FrameUpdate += check;
        }
    }
}
