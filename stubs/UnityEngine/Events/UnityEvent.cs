// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T...>): runtime listeners added in code,
// plus persistent listeners (an object and a method name, as the inspector would set them) that Instantiate copies.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum PersistentListenerMode { EventDefined = 0, Void = 1, Object = 2, Int = 3, Float = 4, String = 5, Bool = 6 }
    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    // One inspector-style listener: a method, by name, on an object; with no argument, a fixed argument, or the event's.
    [Serializable]
    public partial class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode = PersistentListenerMode.EventDefined;
        public UnityEventCallState callState = UnityEventCallState.RuntimeOnly;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        internal object FixedArgument()
        {
            switch (mode)
            {
                case PersistentListenerMode.Object: return objectArgument;
                case PersistentListenerMode.Int: return intArgument;
                case PersistentListenerMode.Float: return floatArgument;
                case PersistentListenerMode.String: return stringArgument;
                case PersistentListenerMode.Bool: return boolArgument;
                default: return null;
            }
        }
    }

    [Serializable]
    public abstract partial class UnityEventBase
    {
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        [NonSerialized]
        private List<Delegate> m_Calls = new List<Delegate>();

        public void RemoveAllListeners() { Calls.Clear(); }

        private List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

        protected void AddCall(Delegate d) { if (d != null) Calls.Add(d); }

        // Persistent listeners first, then the ones added in code, each in the order added.
        protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.callState == UnityEventCallState.Off || !call.target || string.IsNullOrEmpty(call.methodName)) continue;
                InvokePersistent(call, args);
            }
            foreach (Delegate d in Calls.ToArray())
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        private static void InvokePersistent(PersistentCall call, object[] eventArgs)
        {
            object[] args;
            if (call.mode == PersistentListenerMode.EventDefined) args = eventArgs;
            else if (call.mode == PersistentListenerMode.Void) args = new object[0];
            else args = new[] { call.FixedArgument() };
            MethodInfo method = FindMethod(call.target.GetType(), call.methodName, args);
            // When no method takes the event's arguments, an event-defined call here falls back to
            // a parameterless method of the same name; Unity resolves event-defined calls only
            // against the event's argument types.
            if (method == null && call.mode == PersistentListenerMode.EventDefined && args.Length > 0)
            {
                args = new object[0];
                method = FindMethod(call.target.GetType(), call.methodName, args);
            }
            if (method == null)
            {
                Debug.LogWarning("UnityEvent: no method " + call.methodName + " on " + call.target.GetType().Name);
                return;
            }
            object instance = call.target;
            method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != args.Length) continue;
                    bool ok = true;
                    for (int i = 0; i < ps.Length && ok; i++)
                    {
                        // The match here depends on the argument values at the time of the call: a
                        // null argument fits any reference-type parameter, and a boxed value fits
                        // any parameter type it is an instance of. Unity chooses a persistent
                        // method from the event's declared argument types instead.
                        ok = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                    }
                    if (ok) return m;
                }
            }
            return null;
        }

        public override string ToString() { return base.ToString() + " " + GetType().FullName; }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }

    [Serializable]
    public partial class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
    }

    [Serializable]
    public partial class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(new object[] { arg0, arg1, arg2 }); }
    }

    [Serializable]
    public partial class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { InvokeAll(new object[] { arg0, arg1, arg2, arg3 }); }
    }
}
