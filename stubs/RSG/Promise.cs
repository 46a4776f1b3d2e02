// Stand-in for the RSG C# promises library (RSG.Promise, Promise<T>, IPromise, IPromise<T>): a promise is resolved
// or rejected once, and the handlers attached with Then/Catch/Done run at that moment (or at once when attached
// afterwards).
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }

    public partial interface IPromise
    {
        PromiseState CurState { get; }
        IPromise Then(Action onResolved);
        IPromise Then(Func<IPromise> onResolved);
        IPromise Catch(Action<Exception> onRejected);
        void Done(Action onResolved, Action<Exception> onRejected);
        void Done(Action onResolved);
        void Done();
    }

    public partial interface IPromise<PromisedT>
    {
        PromiseState CurState { get; }
        IPromise Then(Action<PromisedT> onResolved);
        IPromise Then(Func<PromisedT, IPromise> onResolved);
        IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved);
        IPromise<ConvertedT> Transform<ConvertedT>(Func<PromisedT, ConvertedT> transform);
        IPromise<PromisedT> Catch(Action<Exception> onRejected);
        void Done(Action<PromisedT> onResolved, Action<Exception> onRejected);
        void Done(Action<PromisedT> onResolved);
        void Done();
    }

    public partial interface IPendingPromise<PromisedT>
    {
        void Resolve(PromisedT value);
        void Reject(Exception ex);
    }

    public partial interface IPendingPromise
    {
        void Resolve();
        void Reject(Exception ex);
    }

    /// <summary>A promise of a value.</summary>
    public partial class Promise<PromisedT> : IPromise<PromisedT>, IPendingPromise<PromisedT>
    {
        private PromisedT m_Value;
        private Exception m_Error;
        // A rejection that a Catch handler already saw: passing it on does not count as unhandled.
        private bool m_ErrorHandled;
        private readonly List<Action> m_Handlers = new List<Action>();

        public Promise()
        {
            CurState = PromiseState.Pending;
        }

        /// <summary>Runs the resolver at once with this promise's Resolve and Reject.</summary>
        public Promise(Action<Action<PromisedT>, Action<Exception>> resolver) : this()
        {
            try
            {
                resolver(Resolve, Reject);
            }
            catch (Exception e)
            {
                if (CurState == PromiseState.Pending) Reject(e);
            }
        }

        public PromiseState CurState { get; private set; }

        public static IPromise<PromisedT> Resolved(PromisedT value)
        {
            Promise<PromisedT> p = new Promise<PromisedT>();
            p.Resolve(value);
            return p;
        }

        public static IPromise<PromisedT> Rejected(Exception ex)
        {
            Promise<PromisedT> p = new Promise<PromisedT>();
            p.Reject(ex);
            return p;
        }

        public void Resolve(PromisedT value)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to resolve a promise that is already in state: " + CurState);
            }
            m_Value = value;
            CurState = PromiseState.Resolved;
            RunHandlers();
        }

        public void Reject(Exception ex)
        {
            Reject(ex, false);
        }

        private void Reject(Exception ex, bool handled)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to reject a promise that is already in state: " + CurState);
            }
            m_Error = ex ?? new Exception("Promise rejected");
            m_ErrorHandled = handled;
            CurState = PromiseState.Rejected;
            RunHandlers();
        }

        private void RunHandlers()
        {
            Action[] handlers = m_Handlers.ToArray();
            m_Handlers.Clear();
            foreach (Action h in handlers) h();
        }

        // Calls onResolved or onRejected once this promise settles.
        private void Subscribe(Action<PromisedT> onResolved, Action<Exception, bool> onRejected)
        {
            Action run = () =>
            {
                if (CurState == PromiseState.Resolved) onResolved(m_Value);
                else onRejected(m_Error, m_ErrorHandled);
            };
            if (CurState == PromiseState.Pending) m_Handlers.Add(run);
            else run();
        }

        public IPromise Then(Action<PromisedT> onResolved)
        {
            Promise result = new Promise();
            Subscribe(v =>
            {
                try
                {
                    onResolved(v);
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                result.Resolve();
            }, (e, handled) => result.RejectPassed(e, handled));
            return result;
        }

        public IPromise Then(Func<PromisedT, IPromise> onResolved)
        {
            Promise result = new Promise();
            Subscribe(v =>
            {
                IPromise next;
                try
                {
                    next = onResolved(v);
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                next.Done(result.Resolve, result.Reject);
            }, (e, handled) => result.RejectPassed(e, handled));
            return result;
        }

        public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved)
        {
            Promise<ConvertedT> result = new Promise<ConvertedT>();
            Subscribe(v =>
            {
                IPromise<ConvertedT> next;
                try
                {
                    next = onResolved(v);
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                next.Done(result.Resolve, result.Reject);
            }, (e, handled) => result.Reject(e, handled));
            return result;
        }

        public IPromise<ConvertedT> Transform<ConvertedT>(Func<PromisedT, ConvertedT> transform)
        {
            Promise<ConvertedT> result = new Promise<ConvertedT>();
            Subscribe(v =>
            {
                ConvertedT converted;
                try
                {
                    converted = transform(v);
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                result.Resolve(converted);
            }, (e, handled) => result.Reject(e, handled));
            return result;
        }

        /// <summary>
        /// Runs onRejected if this promise is rejected. The returned promise settles as this one does: a value
        /// passes on, and a rejection passes on (as already handled) so that handlers chained after it for the value
        /// do not run.
        /// </summary>
        public IPromise<PromisedT> Catch(Action<Exception> onRejected)
        {
            Promise<PromisedT> result = new Promise<PromisedT>();
            Subscribe(result.Resolve, (e, handled) =>
            {
                try
                {
                    onRejected(e);
                }
                catch (Exception inner)
                {
                    result.Reject(inner);
                    return;
                }
                result.Reject(e, true);
            });
            return result;
        }

        public void Done(Action<PromisedT> onResolved, Action<Exception> onRejected)
        {
            Subscribe(v => onResolved?.Invoke(v), (e, handled) =>
            {
                if (onRejected != null) onRejected(e);
                else if (!handled) Promise.PropagateUnhandledException(this, e);
            });
        }

        /// <summary>Runs onResolved with the value; an unhandled rejection goes to Promise.UnhandledException.</summary>
        public void Done(Action<PromisedT> onResolved)
        {
            Done(onResolved, null);
        }

        public void Done()
        {
            Done(null, null);
        }

        public static IPromise<IEnumerable<PromisedT>> All(params IPromise<PromisedT>[] promises)
        {
            return All((IEnumerable<IPromise<PromisedT>>)promises);
        }

        /// <summary>Resolves with every value, in order, once all resolved; rejects with the first rejection.</summary>
        public static IPromise<IEnumerable<PromisedT>> All(IEnumerable<IPromise<PromisedT>> promises)
        {
            IPromise<PromisedT>[] list = promises.ToArray();
            Promise<IEnumerable<PromisedT>> result = new Promise<IEnumerable<PromisedT>>();
            PromisedT[] values = new PromisedT[list.Length];
            int remaining = list.Length;
            if (remaining == 0)
            {
                result.Resolve(values);
                return result;
            }
            for (int i = 0; i < list.Length; i++)
            {
                int index = i;
                list[i].Done(v =>
                {
                    values[index] = v;
                    remaining--;
                    if (remaining == 0 && result.CurState == PromiseState.Pending) result.Resolve(values);
                }, e =>
                {
                    if (result.CurState == PromiseState.Pending) result.Reject(e);
                });
            }
            return result;
        }
    }

    /// <summary>A promise without a value.</summary>
    public partial class Promise : IPromise, IPendingPromise
    {
        private Exception m_Error;
        private bool m_ErrorHandled;
        private readonly List<Action> m_Handlers = new List<Action>();

        /// <summary>Receives rejections that reach a Done without a rejection handler and no Catch saw.</summary>
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        public Promise()
        {
            CurState = PromiseState.Pending;
        }

        public Promise(Action<Action, Action<Exception>> resolver) : this()
        {
            try
            {
                resolver(Resolve, Reject);
            }
            catch (Exception e)
            {
                if (CurState == PromiseState.Pending) Reject(e);
            }
        }

        public PromiseState CurState { get; private set; }

        public static IPromise Resolved()
        {
            Promise p = new Promise();
            p.Resolve();
            return p;
        }

        public static IPromise Rejected(Exception ex)
        {
            Promise p = new Promise();
            p.Reject(ex);
            return p;
        }

        internal static void PropagateUnhandledException(object sender, Exception ex)
        {
            EventHandler<ExceptionEventArgs> handler = UnhandledException;
            if (handler != null) handler(sender, new ExceptionEventArgs(ex));
        }

        public void Resolve()
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to resolve a promise that is already in state: " + CurState);
            }
            CurState = PromiseState.Resolved;
            RunHandlers();
        }

        public void Reject(Exception ex)
        {
            RejectPassed(ex, false);
        }

        internal void RejectPassed(Exception ex, bool handled)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to reject a promise that is already in state: " + CurState);
            }
            m_Error = ex ?? new Exception("Promise rejected");
            m_ErrorHandled = handled;
            CurState = PromiseState.Rejected;
            RunHandlers();
        }

        private void RunHandlers()
        {
            Action[] handlers = m_Handlers.ToArray();
            m_Handlers.Clear();
            foreach (Action h in handlers) h();
        }

        private void Subscribe(Action onResolved, Action<Exception, bool> onRejected)
        {
            Action run = () =>
            {
                if (CurState == PromiseState.Resolved) onResolved();
                else onRejected(m_Error, m_ErrorHandled);
            };
            if (CurState == PromiseState.Pending) m_Handlers.Add(run);
            else run();
        }

        public IPromise Then(Action onResolved)
        {
            Promise result = new Promise();
            Subscribe(() =>
            {
                try
                {
                    onResolved();
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                result.Resolve();
            }, (e, handled) => result.RejectPassed(e, handled));
            return result;
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            Promise result = new Promise();
            Subscribe(() =>
            {
                IPromise next;
                try
                {
                    next = onResolved();
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                next.Done(result.Resolve, result.Reject);
            }, (e, handled) => result.RejectPassed(e, handled));
            return result;
        }

        /// <summary>As Promise&lt;T&gt;.Catch: runs onRejected and passes the rejection on as handled.</summary>
        public IPromise Catch(Action<Exception> onRejected)
        {
            Promise result = new Promise();
            Subscribe(result.Resolve, (e, handled) =>
            {
                try
                {
                    onRejected(e);
                }
                catch (Exception inner)
                {
                    result.Reject(inner);
                    return;
                }
                result.RejectPassed(e, true);
            });
            return result;
        }

        public void Done(Action onResolved, Action<Exception> onRejected)
        {
            Subscribe(() => onResolved?.Invoke(), (e, handled) =>
            {
                if (onRejected != null) onRejected(e);
                else if (!handled) PropagateUnhandledException(this, e);
            });
        }

        public void Done(Action onResolved)
        {
            Done(onResolved, null);
        }

        public void Done()
        {
            Done(null, null);
        }

        public static IPromise All(params IPromise[] promises)
        {
            return All((IEnumerable<IPromise>)promises);
        }

        public static IPromise All(IEnumerable<IPromise> promises)
        {
            IPromise[] list = promises.ToArray();
            Promise result = new Promise();
            int remaining = list.Length;
            if (remaining == 0)
            {
                result.Resolve();
                return result;
            }
            foreach (IPromise p in list)
            {
                p.Done(() =>
                {
                    remaining--;
                    if (remaining == 0 && result.CurState == PromiseState.Pending) result.Resolve();
                }, e =>
                {
                    if (result.CurState == PromiseState.Pending) result.Reject(e);
                });
            }
            return result;
        }
    }

    public partial class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
