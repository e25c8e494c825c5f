namespace SYVIRIO.Controllers.Categories
{
    /// <summary>
    /// The subscription status for a category.
    /// </summary>
    public enum SubscriptionStatus
    {
        /// <summary>
        /// Subscribing and Unsubscribing are in-progress states.
        /// </summary>
        Subscribed,
        Unsubscribed,
        Subscribing,
        Unsubscribing,
        NotSynchronized,
        Removed,

        // The names that 043's categories dialog uses.
        CurrentlySubscribed = Subscribed,
        NotCurrentlySubscribed = Unsubscribed,
        OnSubscribe = Subscribing,
        OnUnsubscribe = Unsubscribing,
        OnDelete = Removed
    }
}
