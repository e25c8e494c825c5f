using System;
using System.Threading;

namespace MELRERO.Core.Messaging
{
    /// <summary>
    /// An <see cref="IDispatcher"/> over a <see cref="SynchronizationContext"/>; without a context the
    /// actions go to the thread pool (Post) or run on the caller's thread (Send).
    /// </summary>
    public sealed class Dispatcher : IDispatcher
    {
        private readonly SynchronizationContext _context;

        public Dispatcher(SynchronizationContext context)
        {
            _context = context;
        }

        /// <summary>
        /// A dispatcher over the current thread's synchronization context.
        /// </summary>
        public static Dispatcher CreateDefault()
        {
            return new Dispatcher(SynchronizationContext.Current);
        }

        public SynchronizationContext Context => _context;

        public void Post(Action action)
        {
            Argument.NotNull(action, nameof(action));
            if (_context == null)
                ThreadPool.QueueUserWorkItem(state => action());
            else
                _context.Post(state => action(), null);
        }

        public void Send(Action action)
        {
            Argument.NotNull(action, nameof(action));
            if (_context == null)
                action();
            else
                _context.Send(state => action(), null);
        }
    }
}
