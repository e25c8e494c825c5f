/*
 * Routes Message subclasses to subscribed listeners, and Publish and Send each return an int.
 * Listeners can subscribe and unsubscribe either untyped or for one event type.
 */
namespace MELRERO.Core.Messaging
{
    public interface IEventAggregator
    {
        int Publish<TEvent>(TEvent message) where TEvent : Message;
        int Send<TEvent>(TEvent message) where TEvent : Message;
        void Subscribe(IListener listener);
        void Subscribe<TEvent>(IListener<TEvent> listener) where TEvent : Message;
        void Unsubscribe(IListener listener);
        void Unsubscribe<TEvent>(IListener<TEvent> listener) where TEvent : Message;
    }
}
