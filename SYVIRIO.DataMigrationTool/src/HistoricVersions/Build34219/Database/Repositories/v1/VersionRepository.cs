/*
 * Loads all v1 table version rows through RepositoryBase for the SupportedVersion given at
 * construction.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
   internal sealed class VersionRepository : RepositoryBase<VersionAccessor>
   {
      internal VersionRepository(SupportedVersion version) : base(version)
      {
      }

      internal Task<IReadOnlyList<VersionAccessor>> LoadTableVersionsAsync(CancellationToken cancellationToken)
      {
         // Forwards to GetAllAsync and returns its task unchanged, without awaiting it.
         return GetAllAsync(cancellationToken);
      }
   }
}
