/*
 * Carries a caller-supplied value alongside an asynchronous Begin call that returns IAsyncResult.
 * Wrap builds an AsyncStateImpl holding the value, gives the begin method a substitute callback
 * bound to it, and returns that object, which forwards the IAsyncResult members to the inner
 * result. The caller's callback therefore receives the wrapper rather than the inner result.
 * Unwrap casts the wrapper back, swaps the caller's reference for the inner result and returns the
 * stored value.
 */
namespace MELRERO.Core
{
    using System;
    using System.Threading;

    public static class AsyncState
    {
        /// <summary>
        /// Returns the stored value and rewrites the ref argument to the inner result, so the
        /// variable no longer holds the wrapper and a second Unwrap on it fails the cast.
        /// </summary>
        public static TState Unwrap<TState>(ref IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                throw new ArgumentNullException("asyncResult");
            }

            // Any IAsyncResult not produced by a Wrap overload with the same TState makes this
            // cast throw InvalidCastException.
            var asyncStateImpl = (AsyncStateImpl<TState>)asyncResult;

            asyncResult = asyncStateImpl.AsyncResult;

            return asyncStateImpl.State;
        }

        /// <summary>
        /// Only beginMethod is checked; a null callback or asyncState is passed through, and the
        /// returned object is the wrapper, not beginMethod's own result.
        /// </summary>
        public static IAsyncResult Wrap<TState>(
            TState additionalState,
            Func<AsyncCallback, Object, IAsyncResult> beginMethod,
            AsyncCallback callback,
            Object asyncState)
        {
            if (beginMethod == null)
            {
                throw new ArgumentNullException("beginMethod");
            }

            var asyncStateImpl = new AsyncStateImpl<TState>(additionalState);

            // The callback is wrapped before beginMethod runs because the operation may finish and
            // invoke it synchronously inside the call; the substitute callback records the inner
            // result first, and the returned result is stored afterwards.
            return asyncStateImpl.Wrap(beginMethod.Invoke(asyncStateImpl.Wrap(callback), asyncState));
        }

        /// <summary>
        /// Follows the same order as the first overload, forwarding arg ahead of the substitute
        /// callback; the overloads for two to six arguments below differ only in how many arguments
        /// they forward.
        /// </summary>
        public static IAsyncResult Wrap<TState, TArg>(
            TState additionalState,
            Func<TArg, AsyncCallback, Object, IAsyncResult> beginMethod,
            TArg arg,
            AsyncCallback callback,
            Object asyncState)
        {
            if (beginMethod == null)
            {
                throw new ArgumentNullException("beginMethod");
            }

            var asyncStateImpl = new AsyncStateImpl<TState>(additionalState);

            return asyncStateImpl.Wrap(beginMethod.Invoke(arg, asyncStateImpl.Wrap(callback), asyncState));
        }

        public static IAsyncResult Wrap<TState, TArg1, TArg2>(
            TState additionalState,
            Func<TArg1, TArg2, AsyncCallback, Object, IAsyncResult> beginMethod,
            TArg1 arg1,
            TArg2 arg2,
            AsyncCallback callback,
            Object asyncState)
        {
            if (beginMethod == null)
            {
                throw new ArgumentNullException("beginMethod");
            }

            var asyncStateImpl = new AsyncStateImpl<TState>(additionalState);

            return asyncStateImpl.Wrap(beginMethod.Invoke(arg1, arg2, asyncStateImpl.Wrap(callback), asyncState));
        }

        public static IAsyncResult Wrap<TState, TArg1, TArg2, TArg3>(
            TState additionalState,
            Func<TArg1, TArg2, TArg3, AsyncCallback, Object, IAsyncResult> beginMethod,
            TArg1 arg1,
            TArg2 arg2,
            TArg3 arg3,
            AsyncCallback callback,
            Object asyncState)
        {
            if (beginMethod == null)
            {
                throw new ArgumentNullException("beginMethod");
            }

            var asyncStateImpl = new AsyncStateImpl<TState>(additionalState);

            return asyncStateImpl.Wrap(beginMethod.Invoke(arg1, arg2, arg3, asyncStateImpl.Wrap(callback), asyncState));
        }

        public static IAsyncResult Wrap<TState, TArg1, TArg2, TArg3, TArg4>(
            TState additionalState,
            Func<TArg1, TArg2, TArg3, TArg4, AsyncCallback, Object, IAsyncResult> beginMethod,
            TArg1 arg1,
            TArg2 arg2,
            TArg3 arg3,
            TArg4 arg4,
            AsyncCallback callback,
            Object asyncState)
        {
            if (beginMethod == null)
            {
                throw new ArgumentNullException("beginMethod");
            }

            var asyncStateImpl = new AsyncStateImpl<TState>(additionalState);

            return asyncStateImpl.Wrap(beginMethod.Invoke(arg1, arg2, arg3, arg4, asyncStateImpl.Wrap(callback), asyncState));
        }

        public static IAsyncResult Wrap<TState, TArg1, TArg2, TArg3, TArg4, TArg5>(
            TState additionalState,
            Func<TArg1, TArg2, TArg3, TArg4, TArg5, AsyncCallback, Object, IAsyncResult> beginMethod,
            TArg1 arg1,
            TArg2 arg2,
            TArg3 arg3,
            TArg4 arg4,
            TArg5 arg5,
            AsyncCallback callback,
            Object asyncState)
        {
            if (beginMethod == null)
            {
                throw new ArgumentNullException("beginMethod");
            }

            var asyncStateImpl = new AsyncStateImpl<TState>(additionalState);

            return asyncStateImpl.Wrap(beginMethod.Invoke(arg1, arg2, arg3, arg4, arg5, asyncStateImpl.Wrap(callback), asyncState));
        }

        public static IAsyncResult Wrap<TState, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6>(
            TState additionalState,
            Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, AsyncCallback, Object, IAsyncResult> beginMethod,
            TArg1 arg1,
            TArg2 arg2,
            TArg3 arg3,
            TArg4 arg4,
            TArg5 arg5,
            TArg6 arg6,
            AsyncCallback callback,
            Object asyncState)
        {
            if (beginMethod == null)
            {
                throw new ArgumentNullException("beginMethod");
            }

            var asyncStateImpl = new AsyncStateImpl<TState>(additionalState);

            return asyncStateImpl.Wrap(beginMethod.Invoke(arg1, arg2, arg3, arg4, arg5, arg6, asyncStateImpl.Wrap(callback), asyncState));
        }

        /// <summary>
        /// Each instance serves one operation, keeping the extra state, the caller's callback and
        /// the inner result; its public IAsyncResult members read through _asyncResult, which must
        /// already be set.
        /// </summary>
        private sealed class AsyncStateImpl<TState> : IAsyncResult
        {
            private readonly TState _state;

            private AsyncCallback _asyncCallback;
            /// <summary>
            /// Set by whichever runs first, the substitute callback or Wrap(IAsyncResult); when
            /// both run, each stores the inner result it receives.
            /// </summary>
            private IAsyncResult _asyncResult;

            internal AsyncStateImpl(TState state)
            {
                _state = state;
            }

            internal IAsyncResult AsyncResult
            {
                get { return _asyncResult; }
            }

            internal TState State
            {
                get { return _state; }
            }

            public Object AsyncState
            {
                get { return _asyncResult.AsyncState; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get { return _asyncResult.AsyncWaitHandle; }
            }

            public bool CompletedSynchronously
            {
                get { return _asyncResult.CompletedSynchronously; }
            }

            public bool IsCompleted
            {
                get { return _asyncResult.IsCompleted; }
            }

            /// <summary>
            /// A null callback yields null, so the begin method is given no callback; otherwise
            /// this returns a delegate to this instance's AsyncCallback method.
            /// </summary>
            internal AsyncCallback Wrap(AsyncCallback callback)
            {
                if (callback == null)
                {
                    return null;
                }

                _asyncCallback = callback;

                return AsyncCallback;
            }

            internal IAsyncResult Wrap(IAsyncResult asyncResult)
            {
                _asyncResult = asyncResult;

                return this;
            }

            /// <summary>
            /// Storing the result before calling the caller's callback lets that callback read the
            /// wrapper's members or Unwrap it, even when this runs synchronously before
            /// Wrap(IAsyncResult) is reached.
            /// </summary>
            private void AsyncCallback(IAsyncResult asyncResult)
            {
                _asyncResult = asyncResult;

                _asyncCallback(this);
            }
        }
    }
}
