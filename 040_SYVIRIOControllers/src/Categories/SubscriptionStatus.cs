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
        Removed
    }
}
