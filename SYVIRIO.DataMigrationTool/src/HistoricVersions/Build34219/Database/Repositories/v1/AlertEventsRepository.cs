/*
 * Serves the v1 alert event accessors of this historic build through a repository bound to one
 * SupportedVersion. Loading is left entirely to the shared base class.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
    internal sealed class AlertEventsRepository : RepositoryBase<AlertEventAccessor>
    {
        internal AlertEventsRepository(SupportedVersion version)
            : base(version)
        {
        }

        internal Task<IReadOnlyList<AlertEventAccessor>> LoadAlertEventsAsync(CancellationToken cancellationToken)
        {
            // Nothing is filtered or mapped here. The result is exactly what the base class's
            // GetAllAsync yields.
            return GetAllAsync(cancellationToken);
        }
    }
}
