using System.Collections.Generic;
using System.Linq;

namespace MELRERO.Core.Messaging
{
    /// <summary>
    /// Hands each message to every subscribed listener that accepts its type, through the
    /// dispatcher: Publish posts the deliveries, Send waits until they have run.
    /// </summary>
    public sealed class EventAggregator : IEventAggregator
    {
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Every read and write of this list happens under a lock on the list itself.
        /// </summary>
        private readonly List<IListener> _listeners = new List<IListener>();

        public EventAggregator(IDispatcher dispatcher)
        {
            Argument.NotNull(dispatcher, nameof(dispatcher));
            _dispatcher = dispatcher;
        }

        public int Publish<TEvent>(TEvent message) where TEvent : Message
        {
            return Deliver(message, _dispatcher.Post);
        }

        public int Send<TEvent>(TEvent message) where TEvent : Message
        {
            return Deliver(message, _dispatcher.Send);
        }

        public void Subscribe(IListener listener)
        {
            Argument.NotNull(listener, nameof(listener));
            lock (_listeners)
            {
                // A listener already subscribed, as judged by Equals, is not added again, so it
                // gets each message once.
                if (!_listeners.Contains(listener))
                    _listeners.Add(listener);
            }
        }

        public void Subscribe<TEvent>(IListener<TEvent> listener) where TEvent : Message
        {
            Subscribe((IListener)listener);
        }

        public void Unsubscribe(IListener listener)
        {
            // Removing a listener that was never subscribed does nothing.
            lock (_listeners)
                _listeners.Remove(listener);
        }

        public void Unsubscribe<TEvent>(IListener<TEvent> listener) where TEvent : Message
        {
            Unsubscribe((IListener)listener);
        }

        private int Deliver<TEvent>(TEvent message, System.Action<System.Action> deliver) where TEvent : Message
        {
            Argument.NotNull(message, nameof(message));
            List<IListener<TEvent>> receivers;
            // Listeners are matched on the type argument TEvent. They are copied under the lock,
            // so deliveries run outside it, and a listener that subscribes or unsubscribes during
            // delivery does not change this round.
            lock (_listeners)
                receivers = _listeners.OfType<IListener<TEvent>>().ToList();
            foreach (var receiver in receivers)
                deliver(() => receiver.Receive(message));
            // With Publish this counts the deliveries posted, not the ones that have run.
            return receivers.Count;
        }
    }
}
