/*
 * Exposes the v1 Intune application accessors of this build through a repository for one
 * SupportedVersion. Loading is deferred wholly to the shared base class.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
    internal sealed class IntuneApplicationRepository : RepositoryBase<IntuneApplicationAccessor>
    {
        internal IntuneApplicationRepository(SupportedVersion version)
            : base(version)
        {
        }

        internal Task<IReadOnlyList<IntuneApplicationAccessor>> LoadAllAsync(CancellationToken cancellationToken)
        {
            // This is a direct pass-through. The list is not filtered or changed before it is
            // returned.
            return GetAllAsync(cancellationToken);
        }
    }
}
