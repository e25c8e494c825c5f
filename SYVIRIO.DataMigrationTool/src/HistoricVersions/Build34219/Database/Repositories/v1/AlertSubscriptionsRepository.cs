/*
 * Gives access to the v1 alert subscription accessors of this build through a repository tied to
 * one SupportedVersion. Loading goes straight to the base class.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
    internal sealed class AlertSubscriptionsRepository : RepositoryBase<AlertSubscriptionAccessor>
    {
        internal AlertSubscriptionsRepository(SupportedVersion version)
            : base(version)
        {
        }

        internal Task<IReadOnlyList<AlertSubscriptionAccessor>> LoadAlertSubscriptionsAsync(CancellationToken cancellationToken)
        {
            // The list returned is whatever GetAllAsync produces, with no sorting, filtering or
            // conversion added here.
            return GetAllAsync(cancellationToken);
        }
    }
}
