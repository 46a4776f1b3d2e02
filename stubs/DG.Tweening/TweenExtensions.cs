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
        public static T SetAutoKill<T>(this T t) where T : Tween { if (t != null) t.autoKill = true; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object objectId) where T : Tween { if (t != null) t.id = objectId; return t; }
        public static T SetId<T>(this T t, string stringId) where T : Tween { if (t != null) t.stringId = stringId; return t; }
        public static T SetId<T>(this T t, int intId) where T : Tween { if (t != null) t.intId = intId; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetRecyclable<T>(this T t) where T : Tween { return t; }
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween { return t; }
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { if (t != null && t.target == null) t.target = gameObject; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.startupDone) t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.startupDone)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            t.customEase = null;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            t.customEase = null;
            t.easeOvershootOrAmplitude = overshoot;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            t.customEase = null;
            t.easeOvershootOrAmplitude = amplitude;
            t.easePeriod = period;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t == null || animCurve == null) return t;
            t.easeType = Ease.INTERNAL_Custom;
            t.customEase = (time, duration, a, p) => animCurve.Evaluate(duration <= 0f ? 1f : time / duration);
            return t;
        }

        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
        {
            if (t == null) return t;
            t.easeType = Ease.INTERNAL_Custom;
            t.customEase = customEase;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.startupDone) t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween { if (t != null && !t.startupDone) t.isRelative = true; return t; }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { if (t != null && !t.startupDone) t.isRelative = isRelative; return t; }

        // Speed-based tweens: the duration given is units per second; the stand-in takes it as a duration.
        public static T SetSpeedBased<T>(this T t) where T : Tween { return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween { return t; }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            if (t != null) t.updateType = updateType;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
        {
            if (t == null) return t;
            t.updateType = updateType;
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { if (t != null) t.onWaypointChange = action; return t; }

        public static T SetAs<T>(this T t, Tween asTween) where T : Tween
        {
            if (t == null || asTween == null) return t;
            t.timeScale = asTween.timeScale;
            t.isBackwards = asTween.isBackwards;
            t.updateType = asTween.updateType;
            t.isIndependentUpdate = asTween.isIndependentUpdate;
            t.id = asTween.id;
            t.onStart = asTween.onStart;
            t.onPlay = asTween.onPlay;
            t.onUpdate = asTween.onUpdate;
            t.onStepComplete = asTween.onStepComplete;
            t.onComplete = asTween.onComplete;
            t.onKill = asTween.onKill;
            t.easeType = asTween.easeType;
            t.customEase = asTween.customEase;
            t.loops = asTween.loops;
            t.loopType = asTween.loopType;
            t.delay = asTween.delay;
            return t;
        }

        // Tweens from the given value to where the target is now.
        public static T From<T>(this T t) where T : Tweener { if (t != null && !t.startupDone) t.isFrom = true; return t; }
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
        public static Sequence Prepend(this Sequence s, Tween t) { s.DoPrepend(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.DoJoin(t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.DoInsert(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.DoAppendInterval(interval); return s; }
        public static Sequence PrependInterval(this Sequence s, float interval) { s.DoPrependInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.DoInsertCallback(s.duration, callback); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { s.DoInsertCallback(atPosition, callback); return s; }

        public static Sequence PrependCallback(this Sequence s, TweenCallback callback)
        {
            s.DoInsertCallback(0f, callback);
            return s;
        }

        public static Tweener SetOptions(this TweenerCore<float, float, FloatOptions> t, bool snapping) { t.plugOptions.snapping = snapping; return t; }
        public static Tweener SetOptions(this TweenerCore<Vector2, Vector2, VectorOptions> t, bool snapping) { t.plugOptions.snapping = snapping; return t; }
        public static Tweener SetOptions(this TweenerCore<Vector2, Vector2, VectorOptions> t, AxisConstraint axisConstraint, bool snapping = false) { t.plugOptions.axisConstraint = axisConstraint; t.plugOptions.snapping = snapping; return t; }
        public static Tweener SetOptions(this TweenerCore<Vector3, Vector3, VectorOptions> t, bool snapping) { t.plugOptions.snapping = snapping; return t; }
        public static Tweener SetOptions(this TweenerCore<Vector3, Vector3, VectorOptions> t, AxisConstraint axisConstraint, bool snapping = false) { t.plugOptions.axisConstraint = axisConstraint; t.plugOptions.snapping = snapping; return t; }
        public static Tweener SetOptions(this TweenerCore<Color, Color, ColorOptions> t, bool alphaOnly) { t.plugOptions.alphaOnly = alphaOnly; return t; }
        public static Tweener SetOptions(this TweenerCore<Quaternion, Vector3, QuaternionOptions> t, bool useShortest360Route = true)
        {
            t.plugOptions.rotateMode = useShortest360Route ? RotateMode.Fast : RotateMode.FastBeyond360;
            return t;
        }
        public static Tweener SetOptions(this TweenerCore<Rect, Rect, RectOptions> t, bool snapping) { t.plugOptions.snapping = snapping; return t; }
        public static Tweener SetOptions(this TweenerCore<string, string, StringOptions> t, bool richTextEnabled, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            t.plugOptions.richTextEnabled = richTextEnabled;
            t.plugOptions.scrambleMode = scrambleMode;
            return t;
        }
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

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.sequenceParent != null || !t.isPlaying) return t;
            t.isPlaying = false;
            t.Fire(t.onPause);
            return t;
        }

        public static void TogglePause(this Tween t)
        {
            if (t == null || !t.active) return;
            if (t.isPlaying) t.Pause();
            else t.Play();
        }

        public static void PlayForward(this Tween t) { if (t != null) { t.isBackwards = false; t.Play(); } }
        public static void PlayBackwards(this Tween t) { if (t != null) { t.isBackwards = true; t.Play(); } }
        public static void Flip(this Tween t) { if (t != null) t.isBackwards = !t.isBackwards; }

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

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            if (t.startupDone) t.Apply(0, 0f, false);
            t.ResetForLoop();
            t.totalElapsed = includeDelay ? 0f : t.delay;
            t.isPlaying = false;
            t.Fire(t.onRewind);
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            if (to < t.totalElapsed - t.delay && t.isComplete) t.isComplete = false;
            t.Goto(t.delay + Math.Max(0f, to));
            if (andPlay) t.Play();
        }

        public static void ForceInit(this Tween t)
        {
            if (t == null || !t.active || t.startupDone) return;
            t.startupDone = true;
            if (!t.Startup()) DOTween.KillSilently(t);
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying; }
        public static bool IsComplete(this Tween t) { return t != null && t.active && t.isComplete; }
        public static bool IsInitialized(this Tween t) { return t != null && t.active && t.startupDone; }
        public static bool IsBackwards(this Tween t) { return t != null && t.isBackwards; }
        public static int CompletedLoops(this Tween t) { return t == null ? 0 : t.completedLoops; }
        public static float Delay(this Tween t) { return t == null ? 0f : t.delay; }
        public static int Loops(this Tween t) { return t == null ? 0 : t.loops; }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            return includeLoops ? t.LoopsDuration : t.duration;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            float e = Math.Max(0f, t.totalElapsed - t.delay);
            return includeLoops ? e : t.position;
        }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            float d = t.Duration(includeLoops);
            return d <= 0f || float.IsInfinity(d) ? (t.isComplete ? 1f : 0f) : Mathf.Clamp01(t.Elapsed(includeLoops) / d);
        }

        public static float ElapsedDelay(this Tween t) { return t == null ? 0f : Math.Min(t.totalElapsed, t.delay); }

        public static YieldInstruction WaitForCompletion(this Tween t) { return new TweenWait(() => t.active && !t.isComplete); }
        public static YieldInstruction WaitForKill(this Tween t) { return new TweenWait(() => t.active); }
        public static YieldInstruction WaitForStart(this Tween t) { return new TweenWait(() => t.active && !t.playedOnce); }
        public static YieldInstruction WaitForRewind(this Tween t) { return new TweenWait(() => t.active && (t.totalElapsed > 0f || t.isComplete)); }
        public static YieldInstruction WaitForElapsedLoops(this Tween t, int elapsedLoops) { return new TweenWait(() => t.active && t.completedLoops < elapsedLoops); }
        public static YieldInstruction WaitForPosition(this Tween t, float position) { return new TweenWait(() => t.active && t.Elapsed() < position); }

        public static IEnumerator AsyncWaitForCompletion(this Tween t)
        {
            while (t != null && t.active && !t.isComplete) yield return null;
        }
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
