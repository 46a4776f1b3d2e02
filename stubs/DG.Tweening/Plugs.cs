// Stand-in internals for DOTween (no DOTween counterpart by this name): interpolation of the value types tweened.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    internal static class Plugs
    {
        public static readonly ValuePlug<float, float> Float = new ValuePlug<float, float>
        {
            ToStore = v => v, ToValue = v => v, Add = (a, b) => a + b,
            Change = (s, e, o) => e - s, Evaluate = (s, c, t) => s + c * t
        };

        public static readonly ValuePlug<double, double> Double = new ValuePlug<double, double>
        {
            ToStore = v => v, ToValue = v => v, Add = (a, b) => a + b,
            Change = (s, e, o) => e - s, Evaluate = (s, c, t) => s + c * t
        };

        public static readonly ValuePlug<int, int> Int = new ValuePlug<int, int>
        {
            ToStore = v => v, ToValue = v => v, Add = (a, b) => a + b,
            Change = (s, e, o) => e - s, Evaluate = (s, c, t) => (int)Math.Round(s + c * (double)t)
        };

        public static readonly ValuePlug<long, long> Long = new ValuePlug<long, long>
        {
            ToStore = v => v, ToValue = v => v, Add = (a, b) => a + b,
            Change = (s, e, o) => e - s, Evaluate = (s, c, t) => (long)Math.Round(s + c * (double)t)
        };

        public static readonly ValuePlug<uint, uint> UInt = new ValuePlug<uint, uint>
        {
            ToStore = v => v, ToValue = v => v, Add = (a, b) => a + b,
            Change = (s, e, o) => unchecked(e - s),
            Evaluate = (s, c, t) => (uint)Math.Round(s + (double)(int)c * t)
        };

        public static readonly ValuePlug<Vector2, Vector2> Vector2 = new ValuePlug<Vector2, Vector2>
        {
            ToStore = v => v, ToValue = v => v, Add = (a, b) => a + b,
            Change = (s, e, o) => e - s, Evaluate = (s, c, t) => s + c * t
        };

        public static readonly ValuePlug<Vector3, Vector3> Vector3 = new ValuePlug<Vector3, Vector3>
        {
            ToStore = v => v, ToValue = v => v, Add = (a, b) => a + b,
            Change = (s, e, o) => e - s, Evaluate = (s, c, t) => s + c * t
        };

        public static readonly ValuePlug<Vector4, Vector4> Vector4 = new ValuePlug<Vector4, Vector4>
        {
            ToStore = v => v, ToValue = v => v, Add = (a, b) => a + b,
            Change = (s, e, o) => e - s, Evaluate = (s, c, t) => s + c * t
        };

        /// <summary>
        /// With alphaOnly, the red, green and blue channels stay at their start values through the
        /// tween. DOTween instead reads the current colour on each update and changes only its
        /// alpha.
        /// </summary>
        public static readonly ValuePlug<Color, Color> Color = new ValuePlug<Color, Color>
        {
            ToStore = v => v, ToValue = v => v, Add = (a, b) => a + b,
            Change = (s, e, o) => o is ColorOptions co && co.alphaOnly ? new Color(0f, 0f, 0f, e.a - s.a) : e - s,
            Evaluate = (s, c, t) => s + c * t
        };

        public static readonly ValuePlug<Rect, Rect> Rect = new ValuePlug<Rect, Rect>
        {
            ToStore = v => v, ToValue = v => v,
            Add = (a, b) => new Rect(a.x + b.x, a.y + b.y, a.width + b.width, a.height + b.height),
            Change = (s, e, o) => new Rect(e.x - s.x, e.y - s.y, e.width - s.width, e.height - s.height),
            Evaluate = (s, c, t) => new Rect(s.x + c.x * t, s.y + c.y * t, s.width + c.width * t, s.height + c.height * t)
        };

        // Rotations are tweened through Euler angles; in Fast mode each angle takes the short way round.
        public static readonly ValuePlug<Quaternion, Vector3> Rotation = new ValuePlug<Quaternion, Vector3>
        {
            ToStore = q => q.eulerAngles,
            ToValue = v => Quaternion.Euler(v),
            Add = (a, b) => a + b,
            Change = (s, e, o) =>
            {
                UnityEngine.Vector3 c = e - s;
                RotateMode mode = o is QuaternionOptions qo ? qo.rotateMode : RotateMode.Fast;
                if (mode == RotateMode.Fast)
                {
                    c.x = Wrap(c.x);
                    c.y = Wrap(c.y);
                    c.z = Wrap(c.z);
                }
                return c;
            },
            Evaluate = (s, c, t) => s + c * t
        };

        public static readonly ValuePlug<string, string> String = new ValuePlug<string, string>
        {
            ToStore = v => v ?? string.Empty,
            ToValue = v => v,
            Add = (a, b) => a + b,
            Change = (s, e, o) => e ?? string.Empty,
            Evaluate = (s, c, t) =>
            {
                int n = (int)Math.Round(c.Length * (double)t);
                if (n >= c.Length) return c;
                return c.Substring(0, n) + (s.Length > n ? s.Substring(n) : string.Empty);
            }
        };

        private static float Wrap(float angle)
        {
            angle %= 360f;
            if (angle > 180f) angle -= 360f;
            else if (angle < -180f) angle += 360f;
            return angle;
        }
    }
}
