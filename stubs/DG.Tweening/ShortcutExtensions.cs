// Stand-in for DOTween's shortcut extension methods (DOMove, DOLocalMove, DOScale, DORotate, DOColor,
// DOKill ...): each makes a tween of that property, with the object as its target.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        private static T Targeted<T>(T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        // ---------------------------------------------------------------- Transform

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here and in DOLocalMove, DOLocalMoveX and
            // DOLocalMoveY. In DOTween, true rounds each tweened value to a whole number.
            return Targeted(DOTween.To(() => target.position, x => target.position = x, endValue, duration), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0f, 0f), duration).SetAxis(AxisConstraint.X), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(0f, endValue, 0f), duration).SetAxis(AxisConstraint.Y), target);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> t = DOTween.To(() => target.rotation, x => target.rotation = x, endValue, duration);
            t.plugOptions.rotateMode = mode;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) t.isRelative = true;
            return Targeted(t, target);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> t = DOTween.To(() => target.localRotation, x => target.localRotation = x, endValue, duration);
            t.plugOptions.rotateMode = mode;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) t.isRelative = true;
            return Targeted(t, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // The randomness, snapping and fadeOut arguments are not passed on here. DOTween uses
            // all three to shape the shake.
            return Targeted(DOTween.Vibrate(() => target.localPosition, x => target.localPosition = x, strength, duration, vibrato, true), target);
        }

        // Keeps the axes not named by the constraint where they are (the DOLocalMoveX ... family).
        private static TweenerCore<Vector3, Vector3, VectorOptions> SetAxis(this TweenerCore<Vector3, Vector3, VectorOptions> t, AxisConstraint axis)
        {
            t.plugOptions.axisConstraint = axis;
            ValuePlug<Vector3, Vector3> basePlug = t.plug;
            t.plug = new ValuePlug<Vector3, Vector3>
            {
                ToStore = basePlug.ToStore,
                ToValue = basePlug.ToValue,
                Add = basePlug.Add,
                Change = (s, e, o) =>
                {
                    Vector3 c = Vector3.zero;
                    if (axis == AxisConstraint.X) c.x = e.x - s.x;
                    if (axis == AxisConstraint.Y) c.y = e.y - s.y;
                    if (axis == AxisConstraint.Z) c.z = e.z - s.z;
                    return c;
                },
                Evaluate = basePlug.Evaluate
            };
            if (axis != AxisConstraint.None)
            {
                // Relative end values add on the named axis only.
                t.plug.Add = (a, b) =>
                {
                    Vector3 r = a;
                    if (axis == AxisConstraint.X) r.x += b.x;
                    if (axis == AxisConstraint.Y) r.y += b.y;
                    if (axis == AxisConstraint.Z) r.z += b.z;
                    return r;
                };
            }
            return t;
        }

        // ---------------------------------------------------------------- control by target

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        // ---------------------------------------------------------------- Material, renderers, camera, audio

        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Targeted(DOTween.To(() => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration), target);
        }

        // ---------------------------------------------------------------- UI

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }
    }
}
