/*
 * Wraps the v2 scheduled task accessors of this build in a repository tied to one
 * SupportedVersion. Loading goes unchanged to the shared base class.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v2;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v2
{
    internal sealed class SharedScheduledTasksRepository : RepositoryBase<ScheduledTaskAccessor>
    {
        internal SharedScheduledTasksRepository(SupportedVersion version)
            : base(version)
        {
        }

        internal Task<IReadOnlyList<ScheduledTaskAccessor>> LoadAllAsync(CancellationToken cancellationToken)
        {
            // This is a direct pass-through. The serialized tasks inside each accessor are not
            // read or parsed here.
            return GetAllAsync(cancellationToken);
        }
    }
}
