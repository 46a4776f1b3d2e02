// Stand-in for the RSG C# promises library (RSG.Promise, Promise<T>, IPromise, IPromise<T>): a promise is resolved
// or rejected once, and the handlers attached with Catch/Done run at that moment (or at once when attached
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
    }

    public partial interface IPromise<PromisedT>
    {
        IPromise<ConvertedT> Transform<ConvertedT>(Func<PromisedT, ConvertedT> transform);
        IPromise<PromisedT> Catch(Action<Exception> onRejected);
        void Done(Action<PromisedT> onResolved, Action<Exception> onRejected);
        void Done(Action<PromisedT> onResolved);
    }

    public partial interface IPendingPromise<PromisedT>
    {
    }

    public partial interface IPendingPromise
    {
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

        public PromiseState CurState { get; private set; }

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
    }

    /// <summary>A promise without a value.</summary>
    public partial class Promise : IPromise, IPendingPromise
    {
        /// <summary>Receives rejections that reach a Done without a rejection handler and no Catch saw.</summary>
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        public Promise()
        {
            CurState = PromiseState.Pending;
        }

        public PromiseState CurState { get; private set; }

        internal static void PropagateUnhandledException(object sender, Exception ex)
        {
            EventHandler<ExceptionEventArgs> handler = UnhandledException;
            if (handler != null) handler(sender, new ExceptionEventArgs(ex));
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
