using System;
using System.ComponentModel;
using System.Threading;

using MELRERO.Core;
using MELRERO.Core.Messaging;

namespace SYVIRIO.UserControls
{
    /// <summary>
    /// Provides a proxy that lets general object interact with a platform-specific UI.
    /// </summary>
    internal sealed class UIActionProxy
    {
        private readonly SynchronizationContext _context;
        private readonly IDispatcher _uiDispatcher;

        internal UIActionProxy(IDispatcher uiDispatcher)
        {
            // A null dispatcher is rejected here, so later calls need no null check.
            Argument.NotNull(uiDispatcher, nameof(uiDispatcher));

            _uiDispatcher = uiDispatcher;
            // _context stays null unless the dispatcher is a Dispatcher; in that case
            // DispatchRequired is always false and Send runs the action inline on the caller's
            // thread.
            _context = (uiDispatcher as Dispatcher)?.Context;
        }

        /// <summary>
        /// Performs an asynchronous method call that updates a UI.
        /// </summary>
        /// <param name="updateUIAction">A method that updates a UI.</param>
        internal void Post(Action updateUIAction)
        {
            Argument.NotNull(updateUIAction, nameof(updateUIAction));

            // ObjectDisposedException derives from InvalidOperationException, so it must be caught
            // first. In every case the update is silently dropped when the target form or context
            // has gone away.
            try
            {
                _uiDispatcher.Post(updateUIAction);
            }
            catch (ObjectDisposedException)
            {
                // The disposed form does not matter at all
            }
            catch (InvalidAsynchronousStateException)
            {
            }
            catch (InvalidOperationException)
            {
                // during disposalization UISynchronizationContext has been torn down
                // but posting messages still occur
            }
        }

        /// <summary>
        /// Performs an asynchronous method call that updates a UI.
        /// </summary>
        /// <typeparam name="TState">An update UI action state type.</typeparam>
        /// <param name="updateUIAction">A method that updates a UI.</param>
        internal void Post<TState>(Action<TState> updateUIAction, TState state)
        {
            Argument.NotNull(updateUIAction, nameof(updateUIAction));

            try
            {
                // The lambda captures state now. For a reference type, the action later receives
                // the same object, including any changes made to it in the meantime.
                _uiDispatcher.Post(() => updateUIAction(state));
            }
            catch (ObjectDisposedException)
            {
                // The disposed form does not matter at all
            }
            catch (InvalidAsynchronousStateException)
            {
            }
            catch (InvalidOperationException)
            {
                // during disposalization UISynchronizationContext has been torn down
                // but posting messages still occur
            }
        }

        /// <summary>
        /// Performs a synchronous method call that updates a UI.
        /// </summary>
        /// <param name="updateUIAction">A method that updates a UI.</param>
        internal void Send(Action updateUIAction)
        {
            Argument.NotNull(updateUIAction, nameof(updateUIAction));

            try
            {
                // Runs inline when already on the UI context or when no context is known, which
                // avoids a dispatcher round trip.
                if (DispatchRequired())
                {
                    _uiDispatcher.Send(updateUIAction);
                }
                else
                {
                    // The inline call is inside the same try, so these three exception types
                    // thrown by the action itself are swallowed as well.
                    updateUIAction();
                }
            }
            catch (ObjectDisposedException)
            {
                // The disposed form does not matter at all
            }
            catch (InvalidAsynchronousStateException)
            {
            }
            catch (InvalidOperationException)
            {
                // during disposalization UISynchronizationContext has been torn down
                // but posting messages still occur
            }
        }

        /// <summary>
        /// Performs a synchronous method call that updates a UI.
        /// </summary>
        /// <typeparam name="TState">An update UI action state type.</typeparam>
        /// <param name="updateUIAction">A method that updates a UI.</param>
        internal void Send<TState>(Action<TState> updateUIAction, TState state)
        {
            Argument.NotNull(updateUIAction, nameof(updateUIAction));

            try
            {
                if (DispatchRequired())
                {
                    _uiDispatcher.Send(() => updateUIAction(state));
                }
                else
                {
                    updateUIAction(state);
                }
            }
            catch (ObjectDisposedException)
            {
                // The disposed form does not matter at all
            }
            catch (InvalidAsynchronousStateException)
            {
            }
            catch (InvalidOperationException)
            {
                // during disposalization UISynchronizationContext has been torn down
                // but posting messages still occur
            }
        }

        /// <summary>
        /// Performs a synchronous method call that updates a UI.
        /// </summary>
        /// <typeparam name="TState1">The first update UI action state type.</typeparam>
        /// <typeparam name="TState2">The second update UI action state type.</typeparam>
        /// <param name="updateUIAction">A method that updates a UI.</param>
        internal void Send<TState1, TState2>(Action<TState1, TState2> updateUIAction, TState1 state1, TState2 state2)
        {
            Argument.NotNull(updateUIAction, nameof(updateUIAction));

            try
            {
                if (DispatchRequired())
                {
                    _uiDispatcher.Send(() => updateUIAction(state1, state2));
                }
                else
                {
                    updateUIAction(state1, state2);
                }
            }
            catch (ObjectDisposedException)
            {
                // The disposed form does not matter at all
            }
            catch (InvalidAsynchronousStateException)
            {
            }
            catch (InvalidOperationException)
            {
                // during disposalization UISynchronizationContext has been torn down
                // but posting messages still occur
            }
        }

        private bool DispatchRequired()
        {
            // Contexts are compared by reference; any other context instance, including null on a
            // worker thread, counts as needing dispatch.
            return _context != null && _context != SynchronizationContext.Current;
        }
    }
}
