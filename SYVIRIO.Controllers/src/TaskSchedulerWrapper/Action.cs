using System;
using System.Runtime.InteropServices;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
    /// <summary>
    /// Base class for supported action types.
    /// The following classes derive from it:
    /// <list type="">
    /// <item><description><see cref="ExecAction"/></description></item>
    /// <item><description><see cref="ComHandlerAction"/></description></item>
    /// </list>
    /// </summary>
    public class Action : IDisposable
    {
        /// <summary>
        /// The underlying Task Scheduler Action object.
        /// </summary>
        private readonly TaskSchd.Interop.IAction _action;
        /// <summary>
        /// Initialize using a pre-existing <see cref="TaskSchd.Interop.IAction" /> object.
        /// </summary>
        /// <param name="action">An <see cref="TaskSchd.Interop.IAction" />object.</param>
        protected Action(TaskSchd.Interop.IAction action)
        {
            // The wrapper takes ownership of the COM object until Dispose.
            _action = action;
        }

        #region IDisposable Members
        /// <summary>
        /// Release the underlying COM object.
        /// </summary>
        /// <param name="disposing"><see langword="true" /> if the the method was called directly; otherwise <see langword="false" />.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only a direct Dispose call releases the COM object; during finalization the runtime
            // wrapper may already be cleaned up.
            if(disposing)
                ComRelease.Release(_action);
        }

        /// <summary>
        /// Disposes the action. The object should not be used after it is disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Creates the specific wrapper for the IAction interface.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <returns>
        /// The <see cref="SYVIRIO.Controllers.TaskSchedulerWrapper.Action"/>.
        /// </returns>
        internal static Action Bind(TaskSchd.Interop.IAction action)
        {
            switch(action.Type)
            {
                case TaskSchd.Interop._TASK_ACTION_TYPE.TASK_ACTION_EXEC:
                    // The cast queries the COM object for the derived interface; the Type check
                    // ensures it is supported.
                    return new ExecAction((TaskSchd.Interop.IExecAction)action);
                case TaskSchd.Interop._TASK_ACTION_TYPE.TASK_ACTION_COM_HANDLER:
                    return new ComHandlerAction((TaskSchd.Interop.IComHandlerAction)action);
            }
            // Any other action type gets the base wrapper, so Bind always returns an Action and
            // callers can test for the derived types.
            return new Action(action);
        }
    }
}
