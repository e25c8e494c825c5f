/*
 * Loads and saves alert subscriptions, and removes the subscriptions that named instances hold on
 * one alert. Saves and deletes follow one shape: queue the changes on the context, save them with
 * CommitChangesAsync, then commit the explicit transaction, wrapping EntityException in
 * DatabaseFrameworkException.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core;
    using System.Threading;
    using System.Threading.Tasks;
    using SYVIRIO.Controllers.Alerts;
    using SYVIRIO.Controllers.DatabaseSchema.Accessors;

    internal sealed class AlertSubscriptionsRepository : RepositoryBase<AlertSubscriptionAccessor>
    {
        protected override int Version { get { return TableVersions.AlertSubscriptionAccessor; } }

        internal Task<IReadOnlyList<AlertSubscriptionAccessor>> LoadAlertSubscriptionsAsync(CancellationToken cancellationToken)
        {
            return GetAllAsync(cancellationToken);
        }

        internal async Task SaveAlertSubscriptionAsync(AlertSubscriptionAccessor accessor, CancellationToken cancellationToken)
        {
            try
            {
                using (DbContextTransaction transaction = Context.Database.BeginTransaction())
                {
                    AddOrUpdate(accessor);
                    await CommitChangesAsync(cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
                    transaction.Commit();
                }
            }
            catch (EntityException e)
            {
                throw new DatabaseFrameworkException(e.Message, e);
            }
        }

        /// <summary>
        /// Queues one delete per subscriber, then saves them together in a single transaction, so
        /// either every listed subscriber loses the alert or none does. An empty list commits an
        /// empty change set.
        /// </summary>
        internal async Task DeleteSubscriptionByIdAsync(IList<string> subscribers, AlertId alertId, CancellationToken cancellationToken)
        {
            try
            {
                using (DbContextTransaction transaction = Context.Database.BeginTransaction())
                {
                    foreach (string subscriber in subscribers)
                    {
                        // The match is ordinal and case-sensitive on InstanceName. With alert A
                        // and subscribers "srv1" and "SRV2", rows (A,"srv1") and (A,"SRV2") are
                        // deleted, while (A,"srv2") and (B,"srv1") stay. Each lambda captures its
                        // own subscriber because foreach declares a fresh variable per iteration.
                        DeleteWhere(item => item.Id == alertId && item.InstanceName.Equals(subscriber, StringComparison.Ordinal));
                    }
                    
                    await CommitChangesAsync(cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
                    transaction.Commit();
                }
            }
            catch (EntityException e)
            {
                // Only EntityException is wrapped here; other failures, such as cancellation,
                // propagate unchanged.
                throw new DatabaseFrameworkException(e.Message, e);
            }
        }
    }
}
