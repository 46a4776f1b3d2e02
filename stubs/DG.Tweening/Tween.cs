// Stand-in for DG.Tweening.Tween, Tweener, TweenerCore and Sequence: tweens advance with the player loop's frames
// (Time.deltaTime, or unscaled time with SetUpdate(true)), wait out their delay, take their start values when they
// start, reach their end values and run their callbacks (OnStart, OnUpdate, OnStepComplete, OnComplete, OnKill) in order.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract partial class Tween
    {
        public object id;
        public string stringId;
        public int intId = -999;
        public object target;
        public float timeScale = 1f;
        public bool isRelative;
        public float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
        public float easePeriod = DOTween.defaultEasePeriod;

        public TweenCallback onPlay;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;
        public TweenCallback onStart;

        internal Ease easeType = DOTween.defaultEaseType;
        internal EaseFunction customEase;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isFrom;
        internal bool isIndependentUpdate = DOTween.defaultTimeScaleIndependent;
        internal Sequence sequenceParent;

        internal bool active = true;
        internal bool isPlaying;
        internal bool isComplete;
        internal bool startupDone;
        internal bool playedOnce;
        internal float totalElapsed;
        internal int completedLoops;
        internal float position;
        private bool m_SuppressCallbacks;

        internal Tween()
        {
            // Any setting other than None starts both tweeners and sequences playing. In DOTween,
            // AutoPlaySequences and AutoPlayTweeners each start only their own kind.
            isPlaying = DOTween.defaultAutoPlay != AutoPlay.None;
        }

        public virtual TweenType tweenType { get { return TweenType.Tweener; } }

        internal float LoopsDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal float FullDuration { get { return delay + LoopsDuration; } }

        // Sets start values; false when the tween cannot run (its target is gone).
        internal abstract bool Startup();

        // Puts the animated values where they are at position within loop loopIndex.
        internal abstract void Apply(int loopIndex, float position, bool backwards);

        internal virtual void OnLoopComplete(int loopIndex) { }

        internal virtual void ResetForLoop()
        {
            totalElapsed = 0f;
            completedLoops = 0;
            position = 0f;
            isComplete = false;
        }

        internal void Fire(TweenCallback callback)
        {
            if (callback == null || m_SuppressCallbacks) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        // Moves the tween to total seconds since it began (delay included).
        internal void Goto(float total)
        {
            if (!active) return;
            if (total < 0f) total = 0f;
            if (isComplete && total >= FullDuration) return;
            totalElapsed = total;
            if (total < delay) return;
            if (!startupDone)
            {
                startupDone = true;
                if (!Startup())
                {
                    DOTween.KillSilently(this);
                    return;
                }
            }
            if (!playedOnce)
            {
                playedOnce = true;
                Fire(onStart);
                if (!active) return;
            }
            float t = total - delay;
            bool infinite = loops < 0;
            int loopIndex;
            float pos;
            bool done = false;
            if (duration <= 0f)
            {
                loopIndex = infinite ? 0 : Math.Max(loops, 1) - 1;
                pos = 0f;
                done = true;
            }
            else
            {
                loopIndex = (int)Math.Floor(t / duration + 1e-6);
                pos = t - loopIndex * duration;
                if (pos < 0f) pos = 0f;
                if (!infinite && loopIndex >= loops)
                {
                    loopIndex = loops - 1;
                    pos = duration;
                    done = true;
                }
            }
            while (completedLoops < loopIndex)
            {
                Apply(completedLoops, duration, loopType == LoopType.Yoyo && completedLoops % 2 == 1);
                if (!active) return;
                OnLoopComplete(completedLoops);
                completedLoops++;
                Fire(onStepComplete);
                if (!active) return;
            }
            position = pos;
            Apply(loopIndex, pos, loopType == LoopType.Yoyo && loopIndex % 2 == 1);
            if (!active) return;
            Fire(onUpdate);
            if (!active || !done || isComplete) return;
            isComplete = true;
            isPlaying = false;
            completedLoops = Math.Max(loops, 1);
            Fire(onStepComplete);
            if (!active) return;
            Fire(onComplete);
            if (active && autoKill && sequenceParent == null) DOTween.KillTween(this, false);
        }

        internal void DoComplete(bool withCallbacks)
        {
            if (!active || isComplete) return;
            if (loops < 0) loops = completedLoops + 1;
            m_SuppressCallbacks = !withCallbacks;
            try
            {
                Goto(FullDuration);
            }
            finally
            {
                m_SuppressCallbacks = false;
            }
        }
    }

    public abstract partial class Tweener : Tween
    {
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);
        public abstract Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false);
        public abstract Tweener ChangeEndValue(object newEndValue, bool snapStartValue);
        public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f);
    }

    public sealed partial class Sequence : Tween
    {
        private sealed class Item
        {
            public float Time;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Fired;
        }

        private readonly List<Item> m_Items = new List<Item>();
        private float m_LastInsertTime;
        private int m_LastLoop = -1;

        internal Sequence() { }

        public override TweenType tweenType { get { return TweenType.Sequence; } }

        private bool CanAdd(Tween t)
        {
            if (t == null || !t.active)
            {
                UnityEngine.Debug.LogWarning("DOTween: can't add a null or killed tween to a Sequence");
                return false;
            }
            if (t.sequenceParent != null || t == this)
            {
                UnityEngine.Debug.LogWarning("DOTween: this tween is already nested in a Sequence");
                return false;
            }
            return true;
        }

        internal void AddTween(float time, Tween t)
        {
            if (!CanAdd(t)) return;
            DOTween.RemoveFromManager(t);
            t.sequenceParent = this;
            t.isPlaying = true;
            if (t.loops < 0) t.loops = 1;
            m_Items.Add(new Item { Time = time, Tween = t });
            m_LastInsertTime = time;
            duration = Math.Max(duration, time + t.FullDuration);
        }

        internal void DoAppend(Tween t) { AddTween(duration, t); }
        internal void DoJoin(Tween t) { AddTween(m_LastInsertTime, t); }
        internal void DoInsert(float time, Tween t) { AddTween(Math.Max(0f, time), t); }

        internal void DoAppendInterval(float interval) { duration += Math.Max(0f, interval); }

        internal void DoInsertCallback(float time, TweenCallback callback)
        {
            if (callback == null) return;
            m_Items.Add(new Item { Time = Math.Max(0f, time), Callback = callback });
            duration = Math.Max(duration, time);
        }

        internal override bool Startup() { return true; }

        internal override void ResetForLoop()
        {
            base.ResetForLoop();
            m_LastLoop = -1;
        }

        internal override void Apply(int loopIndex, float pos, bool backwards)
        {
            if (loopIndex != m_LastLoop)
            {
                if (m_LastLoop >= 0)
                {
                    foreach (Item i in m_Items)
                    {
                        i.Fired = false;
                        if (i.Tween != null) i.Tween.ResetForLoop();
                    }
                }
                m_LastLoop = loopIndex;
            }
            float p = backwards ? duration - pos : pos;
            List<Item> ordered = new List<Item>(m_Items);
            ordered.Sort((a, b) => a.Time.CompareTo(b.Time));
            foreach (Item i in ordered)
            {
                if (!active) return;
                if (i.Callback != null)
                {
                    if (!i.Fired && p + 1e-6f >= i.Time)
                    {
                        i.Fired = true;
                        Fire(i.Callback);
                    }
                    continue;
                }
                float local = p - i.Time;
                if (local < 0f)
                {
                    if (i.Tween.startupDone && i.Tween.totalElapsed > 0f) i.Tween.Goto(0f);
                    continue;
                }
                i.Tween.Goto(Math.Min(local, i.Tween.FullDuration));
            }
        }

        internal void DeactivateChildren()
        {
            foreach (Item i in m_Items)
            {
                if (i.Tween == null) continue;
                i.Tween.active = false;
                i.Tween.isPlaying = false;
                if (i.Tween is Sequence s) s.DeactivateChildren();
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // A tween of one value: T1 is what the getter and setter use, T2 what is interpolated (they differ for
    // rotations: a Quaternion animated through Euler angles).
    public partial class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        public T2 startValue;
        public T2 endValue;
        public T2 changeValue;
        public TPlugOptions plugOptions;

        internal ValuePlug<T1, T2> plug;

        internal TweenerCore() { }

        internal override bool Startup()
        {
            if (target is UnityEngine.Object uo && !uo) return false;
            T2 current;
            try
            {
                current = plug.ToStore(getter());
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                return false;
            }
            if (isFrom)
            {
                T2 from = isRelative ? plug.Add(current, endValue) : endValue;
                endValue = current;
                startValue = from;
            }
            else
            {
                startValue = current;
                if (isRelative) endValue = plug.Add(current, endValue);
            }
            changeValue = plug.Change(startValue, endValue, plugOptions);
            return true;
        }

        internal override void Apply(int loopIndex, float pos, bool backwards)
        {
            if (target is UnityEngine.Object uo && !uo)
            {
                DOTween.KillSilently(this);
                return;
            }
            float e = EaseCurves.Evaluate(easeType, customEase, backwards ? duration - pos : pos, duration, easeOvershootOrAmplitude, easePeriod);
            setter(plug.ToValue(plug.Evaluate(startValue, changeValue, e)));
        }

        internal override void OnLoopComplete(int loopIndex)
        {
            if (loopType != LoopType.Incremental) return;
            startValue = plug.Add(startValue, changeValue);
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            // The tween keeps its current position here. DOTween's ChangeStartValue also rewinds
            // the tween, without pausing it.
            startValue = (T2)newStartValue;
            changeValue = plug.Change(startValue, endValue, plugOptions);
            if (newDuration > 0f) duration = newDuration;
            return this;
        }

        public override Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false)
        {
            // The tween keeps its current position here. DOTween's ChangeEndValue also rewinds the
            // tween, without pausing it.
            endValue = (T2)newEndValue;
            if (snapStartValue && startupDone) startValue = plug.ToStore(getter());
            if (startupDone) changeValue = plug.Change(startValue, endValue, plugOptions);
            if (newDuration > 0f) duration = newDuration;
            return this;
        }

        public override Tweener ChangeEndValue(object newEndValue, bool snapStartValue)
        {
            return ChangeEndValue(newEndValue, -1f, snapStartValue);
        }

        public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f)
        {
            // The tween keeps its current position here. DOTween's ChangeValues also rewinds the
            // tween, without pausing it.
            startValue = (T2)newStartValue;
            endValue = (T2)newEndValue;
            changeValue = plug.Change(startValue, endValue, plugOptions);
            startupDone = true;
            if (newDuration > 0f) duration = newDuration;
            return this;
        }
    }

    // How a value type is stored, combined and interpolated.
    internal sealed class ValuePlug<T1, T2>
    {
        public Func<T1, T2> ToStore;
        public Func<T2, T1> ToValue;
        public Func<T2, T2, T2> Add;
        public Func<T2, T2, object, T2> Change;
        public Func<T2, T2, float, T2> Evaluate;
    }
}
