/*
 * Wraps the v1 application settings accessors of this build in a repository for one
 * SupportedVersion. Loading goes unchanged to the shared base class.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
    internal sealed class ApplicationSettingsRepository : RepositoryBase<ApplicationSettingsAccessor>
    {
        internal ApplicationSettingsRepository(SupportedVersion version)
            : base(version)
        {
        }

        internal Task<IReadOnlyList<ApplicationSettingsAccessor>> LoadAllAsync(CancellationToken cancellationToken)
        {
            // This is a direct pass-through. Any cancellation or failure comes from GetAllAsync
            // itself.
            return GetAllAsync(cancellationToken);
        }
    }
}
