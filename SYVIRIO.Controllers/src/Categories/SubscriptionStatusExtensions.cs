using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Categories
{
    public static class SubscriptionStatusExtensions
    {
        /// <summary>
        /// The state a category's row starts in: a category that the site server does not have yet
        /// is not synchronized, a deleted one is removed, any other is subscribed or not.
        /// </summary>
        public static SubscriptionStatus InitialStatus(this Category category)
        {
            if (category.IsNew)
            {
                return SubscriptionStatus.NotSynchronized;
            }

            if (category.IsDeleted)
            {
                return SubscriptionStatus.Removed;
            }

            return category.IsSubscribed ? SubscriptionStatus.Subscribed : SubscriptionStatus.Unsubscribed;
        }

        public static string ToText(this SubscriptionStatus status)
        {
            switch (status)
            {
                case SubscriptionStatus.Subscribed:
                    return Resources.StatusSubscribed;
                case SubscriptionStatus.Subscribing:
                    return Resources.StatusSubscribing;
                case SubscriptionStatus.Unsubscribing:
                    return Resources.StatusUnsubscribing;
                case SubscriptionStatus.NotSynchronized:
                    return Resources.StatusNotSynchronized;
                case SubscriptionStatus.Removed:
                    return Resources.StatusRemoved;
                default:
                    return Resources.StatusUnsubscribed;
            }
        }
    }
}
