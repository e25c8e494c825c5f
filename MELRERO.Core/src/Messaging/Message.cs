namespace MELRERO.Core.Messaging
{
    /// <summary>
    /// The base of every message that an <see cref="IEventAggregator"/> delivers to its listeners.
    /// </summary>
    public abstract class Message
    {
    }
}
