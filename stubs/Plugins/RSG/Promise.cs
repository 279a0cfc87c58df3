// Stand-in for the RSG C-Sharp-Promise plug-in: IPromise, IPromise<T> and Promise, settled on the player loop's thread.
using System;
using System.Collections.Generic;

namespace RSG
{
    public interface IPromise
    {
        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<PromisedT>
    {
        IPromise Then(Action<PromisedT> onResolved);
    }

    /// <summary>
    /// A promise without a value. Handlers added after it settled run at once; a handler that
    /// throws rejects the promise that Then/Catch returned.
    /// </summary>
    public class Promise : IPromise
    {
        private readonly List<Action> resolveHandlers = new List<Action>();
        private readonly List<Action<Exception>> rejectHandlers = new List<Action<Exception>>();
        private bool settled;
        private Exception rejection;

        public void Resolve()
        {
            Settle(null);
        }

        public void Reject(Exception ex)
        {
            Settle(ex);
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var result = new Promise();
            Done(result.Resolve, ex =>
            {
                try
                {
                    onRejected(ex);
                    result.Resolve();
                }
                catch (Exception thrown)
                {
                    result.Reject(thrown);
                }
            });
            return result;
        }

        private void Done(Action onResolved, Action<Exception> onRejected)
        {
            if (!settled)
            {
                resolveHandlers.Add(onResolved);
                rejectHandlers.Add(onRejected);
            }
            else if (rejection == null)
            {
                onResolved();
            }
            else
            {
                onRejected(rejection);
            }
        }

        private void Settle(Exception ex)
        {
            // Nothing stops a second Resolve or Reject: it just overwrites the outcome, and no
            // stored handlers are left to run again. RSG's Promise instead throws a
            // PromiseStateException when the promise is no longer pending.
            settled = true;
            rejection = ex;
            if (ex == null)
            {
                resolveHandlers.ForEach(handler => handler());
            }
            else
            {
                rejectHandlers.ForEach(handler => handler(ex));
            }
            resolveHandlers.Clear();
            rejectHandlers.Clear();
        }
    }

    /// <summary>
    /// A promise of a value; Then gives a Promise that resolves after the handler ran, or is
    /// rejected with this promise's error or with what the handler threw.
    /// </summary>
    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        private readonly List<Action<PromisedT>> resolveHandlers = new List<Action<PromisedT>>();
        private readonly List<Action<Exception>> rejectHandlers = new List<Action<Exception>>();
        private bool settled;
        private PromisedT value;
        private Exception rejection;

        public void Resolve(PromisedT value)
        {
            Settle(value, null);
        }

        public void Reject(Exception ex)
        {
            Settle(default, ex);
        }

        public IPromise Then(Action<PromisedT> onResolved)
        {
            var result = new Promise();
            Action<PromisedT> resolved = v =>
            {
                try
                {
                    onResolved(v);
                    result.Resolve();
                }
                catch (Exception thrown)
                {
                    result.Reject(thrown);
                }
            };
            if (!settled)
            {
                resolveHandlers.Add(resolved);
                rejectHandlers.Add(result.Reject);
            }
            else if (rejection == null)
            {
                resolved(value);
            }
            else
            {
                result.Reject(rejection);
            }
            return result;
        }

        private void Settle(PromisedT v, Exception ex)
        {
            // A promise that has already settled can be settled again here, which overwrites the
            // value or error. RSG's Promise<T> throws a PromiseStateException when the promise is
            // no longer pending.
            settled = true;
            value = v;
            rejection = ex;
            if (ex == null)
            {
                resolveHandlers.ForEach(handler => handler(v));
            }
            else
            {
                rejectHandlers.ForEach(handler => handler(ex));
            }
            resolveHandlers.Clear();
            rejectHandlers.Clear();
        }
    }
}
