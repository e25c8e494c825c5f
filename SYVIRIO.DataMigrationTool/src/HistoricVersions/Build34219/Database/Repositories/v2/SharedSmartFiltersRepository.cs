/*
 * Exposes the v2 smart filter group accessors of this build through a repository bound to one
 * SupportedVersion. Loading is handled by the base class.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v2;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v2
{
    internal sealed class SharedSmartFiltersRepository : RepositoryBase<SmartFilterGroupAccessor>
    {
        internal SharedSmartFiltersRepository(SupportedVersion version)
            : base(version)
        {
        }

        internal Task<IReadOnlyList<SmartFilterGroupAccessor>> LoadSmartFiltersAsync(CancellationToken cancellationToken)
        {
            // The groups come back exactly as GetAllAsync yields them, with no filtering or
            // ordering added.
            return GetAllAsync(cancellationToken);
        }
    }
}
