// Stand-in for DOTween's shortcut extension methods (DOMove, DOLocalMove, DOScale, DORotate, DOFade, DOColor,
// DOAnchorPos, DOPunchScale, DOKill ...): each makes a tween of that property, with the object as its target.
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
            return Targeted(DOTween.To(() => target.position, x => target.position = x, endValue, duration), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.position, x => target.position = x, new Vector3(endValue, 0f, 0f), duration).SetAxis(AxisConstraint.X), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.position, x => target.position = x, new Vector3(0f, endValue, 0f), duration).SetAxis(AxisConstraint.Y), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.position, x => target.position = x, new Vector3(0f, 0f, endValue), duration).SetAxis(AxisConstraint.Z), target);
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

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(0f, 0f, endValue), duration).SetAxis(AxisConstraint.Z), target);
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

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return target.DORotate(endValue.eulerAngles, duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return target.DOLocalRotate(endValue.eulerAngles, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.localScale, x => target.localScale = x, new Vector3(endValue, 0f, 0f), duration).SetAxis(AxisConstraint.X), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.localScale, x => target.localScale = x, new Vector3(0f, endValue, 0f), duration).SetAxis(AxisConstraint.Y), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.localScale, x => target.localScale = x, new Vector3(0f, 0f, endValue), duration).SetAxis(AxisConstraint.Z), target);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Targeted(DOTween.Vibrate(() => target.localPosition, x => target.localPosition = x, punch, duration, vibrato, false), target);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Targeted(DOTween.Vibrate(() => target.localScale, x => target.localScale = x, punch, duration, vibrato, false), target);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Targeted(DOTween.Vibrate(() => target.localEulerAngles, x => target.localEulerAngles = x, punch, duration, vibrato, false), target);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Targeted(DOTween.Vibrate(() => target.localPosition, x => target.localPosition = x, strength, duration, vibrato, true), target);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Targeted(DOTween.Vibrate(() => target.localEulerAngles, x => target.localEulerAngles = x, new Vector3(strength, strength, strength), duration, vibrato, true), target);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Targeted(DOTween.Vibrate(() => target.localScale, x => target.localScale = x, new Vector3(strength, strength, strength), duration, vibrato, true), target);
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Sequence s = DOTween.Sequence(target);
            s.Append(target.DOMove(endValue, duration).SetEase(Ease.Linear));
            return s;
        }

        // Keeps the axes not named by the constraint where they are (the DOMoveX ... family).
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
        public static int DOKill(this Material target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOComplete(this Component target, bool withCallbacks = false) { return DOTween.Complete(target, withCallbacks); }
        public static int DOComplete(this Material target, bool withCallbacks = false) { return DOTween.Complete(target, withCallbacks); }
        public static int DOPause(this Component target) { return DOTween.Pause(target); }
        public static int DOPause(this Material target) { return DOTween.Pause(target); }
        public static int DOPlay(this Component target) { return DOTween.Play(target); }
        public static int DOPlay(this Material target) { return DOTween.Play(target); }
        public static int DORestart(this Component target, bool includeDelay = true) { return DOTween.Restart(target, includeDelay); }
        public static int DORewind(this Component target, bool includeDelay = true) { return DOTween.Rewind(target, includeDelay); }
        public static int DOTogglePause(this Component target) { return DOTween.TogglePause(target); }

        // ---------------------------------------------------------------- Material, renderers, camera, audio

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, string property, float duration)
        {
            return Targeted(DOTween.To(() => target.GetColor(property), x => target.SetColor(property, x), endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, float duration)
        {
            return Targeted(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, string property, float duration)
        {
            return Targeted(DOTween.ToAlpha(() => target.GetColor(property), x => target.SetColor(property, x), endValue, duration), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Targeted(DOTween.To(() => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Targeted(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Camera target, Color endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.backgroundColor, x => target.backgroundColor = x, endValue, duration), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.orthographicSize, x => target.orthographicSize = x, endValue, duration), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.fieldOfView, x => target.fieldOfView = x, endValue, duration), target);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Targeted(target.transform.DOShakePosition(duration, strength, vibrato, randomness, false, fadeOut), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.volume, x => target.volume = x, Mathf.Clamp01(endValue), duration), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOPitch(this AudioSource target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.pitch, x => target.pitch = x, endValue, duration), target);
        }

        // ---------------------------------------------------------------- UI

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return Targeted(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return Targeted(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Text target, Color endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            return Targeted(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return Targeted(DOTween.To(() => target.text, x => target.text = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Outline target, Color endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.effectColor, x => target.effectColor = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Outline target, float endValue, float duration)
        {
            return Targeted(DOTween.ToAlpha(() => target.effectColor, x => target.effectColor = x, endValue, duration), target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration), target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = new Vector2(x.x, target.anchoredPosition.y), new Vector2(endValue, 0f), duration).OnAxis(0), target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = new Vector2(target.anchoredPosition.x, x.y), new Vector2(0f, endValue), duration).OnAxis(1), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.anchoredPosition3D, x => target.anchoredPosition3D = x, endValue, duration), target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.sizeDelta, x => target.sizeDelta = x, endValue, duration), target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOPivot(this RectTransform target, Vector2 endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.pivot, x => target.pivot = x, endValue, duration), target);
        }

        public static Tweener DOPunchAnchorPos(this RectTransform target, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Targeted(DOTween.Vibrate(() => target.anchoredPosition3D, x => target.anchoredPosition3D = x, punch, duration, vibrato, false), target);
        }

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Targeted(DOTween.Vibrate(() => target.anchoredPosition3D, x => target.anchoredPosition3D = x, new Vector3(strength, strength, 0f), duration, vibrato, true), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.value, x => target.value = x, endValue, duration), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOValue(this Scrollbar target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.value, x => target.value = x, endValue, duration), target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DONormalizedPos(this ScrollRect target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.normalizedPosition, x => target.normalizedPosition = x, endValue, duration), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.verticalNormalizedPosition, x => target.verticalNormalizedPosition = x, endValue, duration), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.horizontalNormalizedPosition, x => target.horizontalNormalizedPosition = x, endValue, duration), target);
        }

        private static TweenerCore<Vector2, Vector2, VectorOptions> OnAxis(this TweenerCore<Vector2, Vector2, VectorOptions> t, int axis)
        {
            ValuePlug<Vector2, Vector2> basePlug = t.plug;
            t.plug = new ValuePlug<Vector2, Vector2>
            {
                ToStore = basePlug.ToStore,
                ToValue = basePlug.ToValue,
                Add = (a, b) => { Vector2 r = a; r[axis] += b[axis]; return r; },
                Change = (s, e, o) => { Vector2 c = Vector2.zero; c[axis] = e[axis] - s[axis]; return c; },
                Evaluate = basePlug.Evaluate
            };
            return t;
        }
    }
}
