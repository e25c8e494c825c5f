/*
 * Provides the v1 application accessors of this historic build through a repository bound to one
 * SupportedVersion. Loading is handled by the base class.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
    internal sealed class ApplicationsRepository : RepositoryBase<ApplicationAccessor>
    {
        internal ApplicationsRepository(SupportedVersion version)
            : base(version)
        {
        }

        internal Task<IReadOnlyList<ApplicationAccessor>> LoadAllAsync(CancellationToken cancellationToken)
        {
            // The v1 application shape comes back exactly as GetAllAsync yields it, with no
            // mapping done here.
            return GetAllAsync(cancellationToken);
        }
    }
}
