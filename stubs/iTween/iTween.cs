// Stand-in for iTween: ValueTo as a component on the target object that advances
// each frame, sends "onstart"/"onupdate"/"oncomplete" to the target object's methods by name (SendMessage), and
// removes itself when done.
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public partial class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
        easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
        easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
        easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    public enum LoopType { none, loop, pingPong }

    public static class Defaults
    {
        public static float time = 1f;
        public static float delay = 0f;
        public static LoopType loopType = LoopType.none;
        public static EaseType easeType = EaseType.easeOutExpo;
        public static bool isLocal = false;
        public static bool useRealTime = false;
    }

    private enum Kind { Value, Move, Scale, Rotate }

    public string id = string.Empty;
    public string type = string.Empty;
    public string method = string.Empty;
    public EaseType easeType;
    public float time;
    public float delay;
    public LoopType loopType;
    public bool isRunning;
    public bool isPaused;
    public string _name;

    [NonSerialized] private Hashtable m_Args;
    [NonSerialized] private Kind m_Kind;
    [NonSerialized] private object m_From;
    [NonSerialized] private object m_To;
    [NonSerialized] private float m_Elapsed;
    [NonSerialized] private bool m_HasBegun;
    [NonSerialized] private bool m_Reverse;
    [NonSerialized] private bool m_IsLocal;
    [NonSerialized] private bool m_RealTime;
    [NonSerialized] private bool m_Relative;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2) table.Add(args[i], args[i + 1]);
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        // Only 'from' and 'to' are checked here, so a tween with no 'onupdate' entry still starts.
        // iTween's ValueTo logs this error and returns when 'onupdate' is missing too.
        if (!args.Contains("from") || !args.Contains("to"))
        {
            Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
            return;
        }
        Launch(target, args, Kind.Value, "value", "to");
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind, string type, string method)
    {
        if (target == null || args == null) return;
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(clean, kind, type, method);
    }

    private void Setup(Hashtable args, Kind kind, string type, string method)
    {
        m_Args = args;
        m_Kind = kind;
        this.type = type;
        this.method = method;
        id = Guid.NewGuid().ToString("N");
        _name = args.Contains("name") ? args["name"] as string : null;
        time = args.Contains("time") ? ToFloat(args["time"]) : Defaults.time;
        // Here speed alone gives time = 1 / speed (speed 2 gives 0.5 s), whatever the distance
        // between start and end. iTween instead divides that distance by the speed.
        if (args.Contains("speed") && !args.Contains("time")) time = 1f / Math.Max(0.0001f, ToFloat(args["speed"]));
        delay = args.Contains("delay") ? ToFloat(args["delay"]) : Defaults.delay;
        easeType = Defaults.easeType;
        if (args.Contains("easetype"))
        {
            object e = args["easetype"];
            EaseType parsed;
            if (e is EaseType et) easeType = et;
            else if (e != null && Enum.TryParse(e.ToString(), true, out parsed)) easeType = parsed;
        }
        loopType = Defaults.loopType;
        if (args.Contains("looptype"))
        {
            object l = args["looptype"];
            LoopType parsed;
            if (l is LoopType lt) loopType = lt;
            else if (l != null && Enum.TryParse(l.ToString(), true, out parsed)) loopType = parsed;
        }
        m_IsLocal = args.Contains("islocal") ? (bool)args["islocal"] : Defaults.isLocal;
        m_RealTime = args.Contains("ignoretimescale") ? (bool)args["ignoretimescale"] : Defaults.useRealTime;
        m_Relative = method == "by";
        isRunning = true;
    }

    private static float ToFloat(object o) { return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture); }

    private void Update()
    {
        if (!isRunning || isPaused || m_Args == null) return;
        m_Elapsed += m_RealTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (m_Elapsed < delay) return;
        if (!m_HasBegun)
        {
            m_HasBegun = true;
            CaptureStart();
            Callback("onstart", null);
            if (this == null) return;
        }
        float t = time <= 0f ? 1f : Mathf.Clamp01((m_Elapsed - delay) / time);
        Apply(m_Reverse ? 1f - t : t);
        if (this == null) return;
        if (t < 1f) return;
        switch (loopType)
        {
            case LoopType.loop:
                m_Elapsed = delay;
                break;
            case LoopType.pingPong:
                m_Reverse = !m_Reverse;
                m_Elapsed = delay;
                break;
            default:
                isRunning = false;
                Callback("oncomplete", null);
                Destroy(this);
                break;
        }
    }

    private void CaptureStart()
    {
        Transform tr = transform;
        switch (m_Kind)
        {
            case Kind.Value:
                m_From = m_Args["from"];
                m_To = m_Args["to"];
                break;
            case Kind.Move:
                {
                    Vector3 start = m_IsLocal ? tr.localPosition : tr.position;
                    m_From = start;
                    m_To = Target(start, "position");
                    break;
                }
            case Kind.Scale:
                {
                    Vector3 start = tr.localScale;
                    m_From = start;
                    m_To = Target(start, "scale");
                    break;
                }
            case Kind.Rotate:
                {
                    Vector3 start = m_IsLocal ? tr.localEulerAngles : tr.eulerAngles;
                    m_From = start;
                    Vector3 end = Target(start, "rotation");
                    if (!m_Relative)
                    {
                        end = new Vector3(start.x + Mathf.DeltaAngle(start.x, end.x), start.y + Mathf.DeltaAngle(start.y, end.y), start.z + Mathf.DeltaAngle(start.z, end.z));
                    }
                    m_To = end;
                    break;
                }
        }
    }

    private Vector3 Target(Vector3 start, string key)
    {
        Vector3 end = start;
        if (m_Relative)
        {
            if (m_Args.Contains("amount")) end = start + (Vector3)m_Args["amount"];
            if (m_Args.Contains("x")) end.x = start.x + ToFloat(m_Args["x"]);
            if (m_Args.Contains("y")) end.y = start.y + ToFloat(m_Args["y"]);
            if (m_Args.Contains("z")) end.z = start.z + ToFloat(m_Args["z"]);
            return end;
        }
        if (m_Args.Contains(key))
        {
            object v = m_Args[key];
            if (v is Transform t) end = key == "position" ? (m_IsLocal ? t.localPosition : t.position) : key == "scale" ? t.localScale : t.eulerAngles;
            else end = (Vector3)v;
        }
        if (m_Args.Contains("x")) end.x = ToFloat(m_Args["x"]);
        if (m_Args.Contains("y")) end.y = ToFloat(m_Args["y"]);
        if (m_Args.Contains("z")) end.z = ToFloat(m_Args["z"]);
        return end;
    }

    private void Apply(float t)
    {
        float e = Ease(t);
        Transform tr = transform;
        switch (m_Kind)
        {
            case Kind.Value:
                Callback("onupdate", Interpolate(m_From, m_To, e));
                break;
            case Kind.Move:
                {
                    Vector3 v = Vector3.LerpUnclamped((Vector3)m_From, (Vector3)m_To, e);
                    if (m_IsLocal) tr.localPosition = v;
                    else tr.position = v;
                    Callback("onupdate", null);
                    break;
                }
            case Kind.Scale:
                tr.localScale = Vector3.LerpUnclamped((Vector3)m_From, (Vector3)m_To, e);
                Callback("onupdate", null);
                break;
            case Kind.Rotate:
                {
                    Vector3 v = Vector3.LerpUnclamped((Vector3)m_From, (Vector3)m_To, e);
                    if (m_IsLocal) tr.localEulerAngles = v;
                    else tr.eulerAngles = v;
                    Callback("onupdate", null);
                    break;
                }
        }
    }

    private static object Interpolate(object from, object to, float e)
    {
        switch (from)
        {
            case float f: return f + (ToFloat(to) - f) * e;
            case int i: return i + (ToFloat(to) - i) * e;
            case double d: return (float)(d + (Convert.ToDouble(to) - d) * e);
            case Vector2 v2: return Vector2.LerpUnclamped(v2, (Vector2)to, e);
            case Vector3 v3: return Vector3.LerpUnclamped(v3, (Vector3)to, e);
            case Color c: return Color.LerpUnclamped(c, (Color)to, e);
            case Rect r:
                {
                    Rect b = (Rect)to;
                    return new Rect(r.x + (b.x - r.x) * e, r.y + (b.y - r.y) * e, r.width + (b.width - r.width) * e, r.height + (b.height - r.height) * e);
                }
            default: return e >= 1f ? to : from;
        }
    }

    private float Ease(float t)
    {
        Ease ease;
        switch (easeType)
        {
            case EaseType.linear: ease = DG.Tweening.Ease.Linear; break;
            // spring is only approximated here by DOTween's OutBack, and punch by Linear, whereas
            // iTween has spring and punch curves of its own. Every other name loses its 'ease'
            // prefix ("easeInQuad" becomes "InQuad") and is looked up in DOTween's Ease enum.
            case EaseType.spring: ease = DG.Tweening.Ease.OutBack; break;
            case EaseType.punch: ease = DG.Tweening.Ease.Linear; break;
            default:
                string n = easeType.ToString().Substring(4);
                if (!Enum.TryParse(n, out ease)) ease = DG.Tweening.Ease.Linear;
                break;
        }
        return EaseCurves.Evaluate(ease, null, t, 1f, 1.70158f, 0f);
    }

    // A callback is a method name (sent to the "...target" object, or this object) or a delegate.
    private void Callback(string key, object value)
    {
        if (m_Args == null || !m_Args.Contains(key)) return;
        object callback = m_Args[key];
        object param = key == "onupdate" && m_Kind == Kind.Value ? value : (m_Args.Contains(key + "params") ? m_Args[key + "params"] : null);
        if (callback is string methodName)
        {
            GameObject target = m_Args.Contains(key + "target") ? m_Args[key + "target"] as GameObject : gameObject;
            if (target == null) target = gameObject;
            target.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
        }
        else if (callback is Action<object> withArg) withArg(param);
        else if (callback is Action plain) plain();
        else if (callback is Delegate d) d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : new[] { param });
    }

    public static void Stop() { foreach (iTween t in FindObjectsOfType<iTween>()) t.Kill(); }

    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.Kill();
    }

    public static void Stop(GameObject target, bool includechildren)
    {
        if (target == null) return;
        foreach (iTween t in includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>()) t.Kill();
    }

    public static void Stop(GameObject target, string type)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>())
        {
            if ((t.type + t.method).StartsWith(type ?? string.Empty, StringComparison.OrdinalIgnoreCase)) t.Kill();
        }
    }

    public static int Count() { return FindObjectsOfType<iTween>().Length; }
    public static int Count(GameObject target) { return target == null ? 0 : target.GetComponents<iTween>().Length; }

    public static void Resume(GameObject target) { if (target != null) foreach (iTween t in target.GetComponents<iTween>()) t.isPaused = false; }

    private void Kill()
    {
        isRunning = false;
        Destroy(this);
    }
}
