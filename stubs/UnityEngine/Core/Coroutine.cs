// Stand-in for UnityEngine.Coroutine and the yield instructions (WaitForSeconds, ...): a stack of
// enumerators stepped by the player loop once per frame, against simulated time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction
    {
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, EndOfFrame, Fixed }

        private enum Wait { None, NextFrame, Seconds, EndOfFrame, Fixed, Coroutine, AsyncOperation }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;

        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        private Wait m_Wait;
        private int m_WaitSerial;
        private double m_WaitUntil;
        private Coroutine m_WaitFor;
        private AsyncOperation m_WaitOp;
        private bool m_Stepping;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal bool IsDue(Phase phase)
        {
            switch (m_Wait)
            {
                case Wait.NextFrame:
                    return phase == Phase.Update && Lifecycle.s_UpdateSerial > m_WaitSerial;
                case Wait.Seconds:
                    return phase == Phase.Update && Lifecycle.s_UpdateSerial > m_WaitSerial && Time.s_Time + 1e-9 >= m_WaitUntil;
                case Wait.EndOfFrame:
                    return phase == Phase.EndOfFrame && Lifecycle.s_EndOfFrameSerial > m_WaitSerial;
                case Wait.Fixed:
                    return phase == Phase.Fixed && Lifecycle.s_FixedSerial > m_WaitSerial;
                case Wait.AsyncOperation:
                    return phase == Phase.Update && Lifecycle.s_UpdateSerial > m_WaitSerial && (m_WaitOp == null || m_WaitOp.isDone);
                default:
                    return false;
            }
        }

        // Runs the routine until its next yield (or its end).
        internal void Step()
        {
            if (m_Done || m_Stepping) return;
            if (!Object.IsAlive(m_Owner) || !m_Owner.gameObject.activeInHierarchy)
            {
                Finish();
                return;
            }
            m_Stepping = true;
            m_Wait = Wait.None;
            try
            {
                while (!m_Done)
                {
                    if (m_Stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    IEnumerator top = m_Stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, m_Owner);
                        Finish();
                        return;
                    }
                    if (m_Done) return;
                    if (!moved)
                    {
                        m_Stack.Pop();
                        continue;
                    }
                    object y = top.Current;
                    if (y == null)
                    {
                        WaitFor(Wait.NextFrame, Lifecycle.s_UpdateSerial);
                        return;
                    }
                    if (y is WaitForSeconds wfs)
                    {
                        m_WaitUntil = Time.s_Time + wfs.m_Seconds;
                        WaitFor(Wait.Seconds, Lifecycle.s_UpdateSerial);
                        return;
                    }
                    if (y is WaitForEndOfFrame)
                    {
                        WaitFor(Wait.EndOfFrame, Lifecycle.s_EndOfFrameSerial);
                        return;
                    }
                    if (y is WaitForFixedUpdate)
                    {
                        WaitFor(Wait.Fixed, Lifecycle.s_FixedSerial);
                        return;
                    }
                    if (y is Coroutine other)
                    {
                        if (other.m_Done) continue;
                        m_WaitFor = other;
                        other.m_Waiters.Add(this);
                        m_Wait = Wait.Coroutine;
                        return;
                    }
                    if (y is AsyncOperation op)
                    {
                        m_WaitOp = op;
                        WaitFor(Wait.AsyncOperation, Lifecycle.s_UpdateSerial);
                        return;
                    }
                    if (y is IEnumerator nested)
                    {
                        m_Stack.Push(nested);
                        continue;
                    }
                    // Any other value waits one frame.
                    WaitFor(Wait.NextFrame, Lifecycle.s_UpdateSerial);
                    return;
                }
            }
            finally
            {
                m_Stepping = false;
            }
        }

        private void WaitFor(Wait wait, int serial)
        {
            m_Wait = wait;
            m_WaitSerial = serial;
        }

        internal void Stop() { Finish(); }

        private void Finish()
        {
            if (m_Done) return;
            m_Done = true;
            m_Stack.Clear();
            m_Wait = Wait.None;
            if (m_WaitFor != null) m_WaitFor.m_Waiters.Remove(this);
            Lifecycle.RemoveCoroutine(this);
            if (m_Owner != null) m_Owner.m_Coroutines.Remove(this);
            foreach (Coroutine waiter in m_Waiters.ToArray())
            {
                if (waiter.m_WaitFor == this)
                {
                    waiter.m_WaitFor = null;
                    waiter.Step();
                }
            }
            m_Waiters.Clear();
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed partial class WaitForFixedUpdate : YieldInstruction
    {
    }

    // A yield instruction that is itself an enumerator: it keeps the coroutine waiting while keepWaiting is true.
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed partial class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    // Stand-in for UnityEngine.AsyncOperation: finished by the stand-in that started it.
    public partial class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> m_Completed;
        private bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get; internal set; }
        /// <summary>
        /// Only stored here: SetDone completes the operation and sets progress to 1 whatever this
        /// holds. In Unity, false holds a scene load back from activating.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        internal void SetDone()
        {
            if (m_IsDone) return;
            progress = 1f;
            m_IsDone = true;
            Action<AsyncOperation> handler = m_Completed;
            m_Completed = null;
            if (handler != null)
            {
                try { handler(this); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
