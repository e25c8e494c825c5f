/*
 * A typed listener; because TEvent is contravariant, a listener for Message also accepts any
 * Message subclass.
 */
namespace MELRERO.Core.Messaging
{
    public interface IListener<in TEvent> : IListener, System.IDisposable where TEvent : Message
    {
        void Receive(TEvent receivedEvent);
    }
}
