using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using MELRERO.Core.Messaging;
using Message = MELRERO.Core.Messaging.Message;

namespace SYVIRIO.UserControls
{
    /// <summary>
    /// Provides access to the state event broker for inter-object communication.
    /// </summary>
    /// <remarks>
    /// <b>InitDefault</b> method must be called AFTER a window is fully initialized.
    /// If a subscription was made too soon, it should be terminated on 
    /// <b>Window.Closing</b>, <b>Form.FormClosing</b> or <b>Control.Dispose</b> 
    /// events. It is safe to try to terminate a subscription more than once.
    /// </remarks>
    public static class StateEventAggregator
    {
        private static readonly object _lock = new object();

        private static IEventAggregator _default;

        /// <summary>
        /// Gets the state event broker.
        /// </summary>
        public static IEventAggregator Default => _default;

        /// <summary>
        /// Creates default state event broker if it does not already exist.
        /// </summary>
        public static void InitDefault()
        {
            // The first check skips the lock once the broker exists; the second check, inside the
            // lock, stops two threads from both creating one.
            if (null != _default) return;

            lock (_lock)
            {
                if (null != _default) return;

                // Under the designer the thread check is skipped, so design surfaces can still get
                // a broker.
                if (!ControlExtensions.IsActuallyDesignMode())
                {
                    // Only a foreground STA thread, the UI thread, may create the broker, because
                    // the dispatcher captures that thread's context.
                    if (Thread.CurrentThread.IsBackground ||
                        ApartmentState.STA != Thread.CurrentThread.GetApartmentState())
                        throw new InvalidOperationException(
                            string.Format(CultureInfo.CurrentCulture,
                            "'{0}' must be created on foreground STA thread",
                            typeof(StateEventAggregator).FullName));
                }

                // dummy control for SynchronizationContext initialization
                using (Control control = new Control()) 
                {
                    // Constructing a Control installs the Windows Forms synchronization context on
                    // this thread if none exists, so SynchronizationContext.Current is set here.
                    // The context stays installed after the control is disposed.
                    _default = new EventAggregator(new Dispatcher(SynchronizationContext.Current));
                }
            }
        }

        /// <summary>
        /// Notifies all subscribers now.
        /// </summary>
        /// <typeparam name="TMessage"><see cref="Message"/> type</typeparam>
        /// <param name="message">A message to publish</param>
        public static void Publish<TMessage>(TMessage message) where TMessage : Message
        {
            // These calls do not initialize the broker; before InitDefault, _default is null and
            // they throw NullReferenceException.
            _default.Publish(message);
        }

        /// <summary>
        /// Stores a listener for later notification.
        /// </summary>
        public static void Subscribe(IListener listener)
        {
            _default.Subscribe(listener);
        }

        /// <summary>
        /// Removes a listener from later notification.
        /// </summary>
        public static void Unsubscribe(IListener listener)
        {
            _default.Unsubscribe(listener);
        }
    }
}
