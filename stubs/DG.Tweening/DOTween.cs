// Stand-in for DG.Tweening.DOTween: the tween manager (advanced once per PlayerLoop frame through
// PlayerLoop.FrameUpdate), the global settings and the generic To/Sequence factories.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps every tween in one static list, hooked to the frame update when the first tween is
    /// added, and moves each top-level tween forward every frame.
    /// </summary>
    public interface IDOTweenInit
    {
    }

    public partial class DOTween : IDOTweenInit
    {
        /// <summary>
        /// This stub gives a fixed text here, where the library gives its release number.
        /// </summary>
        public static readonly string Version = "stand-in";
        public static float timeScale = 1f;
        public static bool defaultTimeScaleIndependent;
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        public static bool defaultAutoKill = true;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod;

        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static bool s_Hooked;

        private static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            PlayerLoop.FrameUpdate += Update;
            PlayerLoop.AfterReset += () => Clear();
        }

        internal static void AddToManager(Tween t)
        {
            Hook();
            s_Tweens.Add(t);
        }

        internal static void RemoveFromManager(Tween t) { s_Tweens.Remove(t); }

        private static void Update()
        {
            ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
        }

        // Advances every playing tween: by deltaTime, or unscaledDeltaTime for those with SetUpdate(true).
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // In this stub every playing tween advances here, unlike the library, whose
            // ManualUpdate moves only the tweens set to the manual update type.
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null) continue;
                if (t.target is UnityEngine.Object uo && !uo)
                {
                    KillSilently(t);
                    continue;
                }
                if (!t.isPlaying) continue;
                float dt = (t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * t.timeScale * timeScale;
                t.Goto(t.totalElapsed + dt);
            }
        }

        internal static void KillTween(Tween t, bool complete)
        {
            if (t == null || !t.active) return;
            if (t.sequenceParent != null)
            {
                UnityEngine.Debug.LogWarning("DOTween: a tween nested in a Sequence can't be controlled on its own");
                return;
            }
            if (complete) t.DoComplete(true);
            if (!t.active) return;
            t.active = false;
            t.isPlaying = false;
            if (t is Sequence s) s.DeactivateChildren();
            s_Tweens.Remove(t);
            t.Fire(t.onKill);
        }

        // Kills without callbacks (a tween whose target was destroyed).
        internal static void KillSilently(Tween t)
        {
            Tween root = t;
            while (root.sequenceParent != null) root = root.sequenceParent;
            root.active = false;
            root.isPlaying = false;
            if (root is Sequence s) s.DeactivateChildren();
            s_Tweens.Remove(root);
        }

        private static bool Matches(Tween t, object targetOrId)
        {
            if (targetOrId == null) return false;
            return Equals(t.target, targetOrId) || Equals(t.id, targetOrId) || (targetOrId is string s && t.stringId == s) || (targetOrId is int i && t.intId == i);
        }

        private static List<Tween> Find(object targetOrId)
        {
            List<Tween> result = new List<Tween>();
            foreach (Tween t in s_Tweens)
            {
                if (t.active && Matches(t, targetOrId)) result.Add(t);
            }
            return result;
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            AddToManager(s);
            return s;
        }

        public static Sequence Sequence(object target)
        {
            Sequence s = Sequence();
            s.target = target;
            return s;
        }

        internal static TweenerCore<T1, T2, TOpt> Make<T1, T2, TOpt>(ValuePlug<T1, T2> plug, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
            where TOpt : struct
        {
            TweenerCore<T1, T2, TOpt> t = new TweenerCore<T1, T2, TOpt>
            {
                plug = plug,
                getter = getter,
                setter = setter,
                endValue = endValue,
                duration = Math.Max(0f, duration)
            };
            AddToManager(t);
            return t;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make<float, float, FloatOptions>(Plugs.Float, getter, setter, endValue, duration);
        }

        public static TweenerCore<double, double, NoOptions> To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        {
            return Make<double, double, NoOptions>(Plugs.Double, getter, setter, endValue, duration);
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make<int, int, NoOptions>(Plugs.Int, getter, setter, endValue, duration);
        }

        public static TweenerCore<uint, uint, UintOptions> To(DOGetter<uint> getter, DOSetter<uint> setter, uint endValue, float duration)
        {
            return Make<uint, uint, UintOptions>(Plugs.UInt, getter, setter, endValue, duration);
        }

        public static TweenerCore<long, long, NoOptions> To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            return Make<long, long, NoOptions>(Plugs.Long, getter, setter, endValue, duration);
        }

        public static TweenerCore<string, string, StringOptions> To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
        {
            return Make<string, string, StringOptions>(Plugs.String, getter, setter, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make<Vector2, Vector2, VectorOptions>(Plugs.Vector2, getter, setter, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make<Vector3, Vector3, VectorOptions>(Plugs.Vector3, getter, setter, endValue, duration);
        }

        public static TweenerCore<Vector4, Vector4, VectorOptions> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
        {
            return Make<Vector4, Vector4, VectorOptions>(Plugs.Vector4, getter, setter, endValue, duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
        {
            return Make<Quaternion, Vector3, QuaternionOptions>(Plugs.Rotation, getter, setter, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make<Color, Color, ColorOptions>(Plugs.Color, getter, setter, endValue, duration);
        }

        public static TweenerCore<Rect, Rect, RectOptions> To(DOGetter<Rect> getter, DOSetter<Rect> setter, Rect endValue, float duration)
        {
            return Make<Rect, Rect, RectOptions>(Plugs.Rect, getter, setter, endValue, duration);
        }

        // A float from startValue to endValue given to setter (no getter).
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            TweenerCore<float, float, FloatOptions> t = To(() => v, x => { v = x; setter(x); }, endValue, duration);
            return t;
        }

        // Shakes and punches: the value swings around where it was when the tween started, dying away, and
        // ends back there.
        internal static Tweener Vibrate(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 amount, float duration, int vibrato, bool random)
        {
            Vector3 origin = Vector3.zero;
            bool started = false;
            float progress = 0f;
            int count = Math.Max(1, vibrato);
            // The fixed seed makes a random shake follow the same pattern on every run, where the
            // library's shakes vary from call to call.
            System.Random rnd = new System.Random(17);
            TweenerCore<float, float, FloatOptions> t = To(() => progress, p =>
            {
                if (!started)
                {
                    started = true;
                    origin = getter();
                }
                progress = p;
                if (p >= 1f)
                {
                    setter(origin);
                    return;
                }
                float wave = (float)Math.Sin(p * count * Math.PI * 2) * (1f - p);
                Vector3 offset = amount * wave;
                if (random)
                {
                    offset = new Vector3(offset.x * (float)(rnd.NextDouble() * 2 - 1), offset.y * (float)(rnd.NextDouble() * 2 - 1), offset.z * (float)(rnd.NextDouble() * 2 - 1));
                }
                setter(origin + offset);
            }, 1f, duration);
            t.easeType = Ease.Linear;
            return t;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> found = Find(targetOrId);
            foreach (Tween t in found) KillTween(t, complete);
            return found.Count;
        }

        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            List<Tween> found = Find(targetOrId);
            foreach (Tween t in found) t.DoComplete(withCallbacks);
            return found.Count;
        }

        public static int Play(object targetOrId)
        {
            List<Tween> found = Find(targetOrId);
            foreach (Tween t in found) t.Play();
            return found.Count;
        }

        public static int Restart(object targetOrId, bool includeDelay = true)
        {
            List<Tween> found = Find(targetOrId);
            foreach (Tween t in found) t.Restart(includeDelay);
            return found.Count;
        }

        // Drops every tween without callbacks.
        public static void Clear(bool destroy = false)
        {
            // The destroy argument is ignored here; in the library, true also destroys DOTween's
            // GameObject and resets its settings.
            foreach (Tween t in s_Tweens.ToArray())
            {
                t.active = false;
                t.isPlaying = false;
                if (t is Sequence s) s.DeactivateChildren();
            }
            s_Tweens.Clear();
        }
    }
}
