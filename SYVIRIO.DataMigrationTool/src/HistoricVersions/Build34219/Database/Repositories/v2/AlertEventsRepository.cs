/*
 * Serves the v2 alert event accessors of this build through a repository bound to one
 * SupportedVersion. Loading is left to the shared base class.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v2;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v2
{
    internal sealed class AlertEventsRepository : RepositoryBase<AlertEventAccessor>
    {
        internal AlertEventsRepository(SupportedVersion version)
            : base(version)
        {
        }

        internal Task<IReadOnlyList<AlertEventAccessor>> LoadAlertEventsAsync(CancellationToken cancellationToken)
        {
            // Unlike the v1 repository, the element type here is the v2 accessor. The call itself
            // is the same pass-through.
            return GetAllAsync(cancellationToken);
        }
    }
}
