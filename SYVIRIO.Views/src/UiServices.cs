using System;
using System.Windows.Threading;

namespace SYVIRIO.Views
{
    /// <summary>
    /// Runs work on a WPF element's own thread.
    /// </summary>
    internal static class UiServices
    {
        /// <summary>
        /// Runs the action with the element on the element's thread: directly when already there, else waiting for it.
        /// </summary>
        internal static void InvokeIfRequired<T>(T element, Action<T> action) where T : DispatcherObject
        {
            if (element.Dispatcher.CheckAccess())
            {
                action(element);
            }
            else
            {
                element.Dispatcher.Invoke(() => action(element));
            }
        }
    }
}
