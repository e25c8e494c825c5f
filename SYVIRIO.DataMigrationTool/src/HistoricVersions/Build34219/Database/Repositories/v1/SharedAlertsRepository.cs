/*
 * Loads all v1 alert rows through RepositoryBase for the SupportedVersion given at construction.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
   internal sealed class SharedAlertsRepository : RepositoryBase<AlertsAccessor>
   {
      internal SharedAlertsRepository(SupportedVersion version) : base(version)
      {
      }

      internal Task<IReadOnlyList<AlertsAccessor>> LoadAlertsAsync(CancellationToken cancellationToken)
      {
         // Forwards to GetAllAsync and returns its task unchanged, without awaiting it.
         return GetAllAsync(cancellationToken);
      }
   }
}
