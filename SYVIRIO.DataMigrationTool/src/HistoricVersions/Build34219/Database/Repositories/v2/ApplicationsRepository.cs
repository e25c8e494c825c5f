/*
 * Gives access to the v2 application accessors of this historic build through a repository for one
 * SupportedVersion. Loading goes to the base class.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v2;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v2
{
    internal sealed class ApplicationsRepository : RepositoryBase<ApplicationAccessor>
    {
        internal ApplicationsRepository(SupportedVersion version)
            : base(version)
        {
        }

        internal Task<IReadOnlyList<ApplicationAccessor>> LoadAllAsync(CancellationToken cancellationToken)
        {
            // The v2 application rows are returned exactly as GetAllAsync yields them, with no
            // mapping here.
            return GetAllAsync(cancellationToken);
        }
    }
}
