/*
 * Loads all v1 update group state rows through RepositoryBase for the SupportedVersion given at
 * construction.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
   internal sealed class UpdateGroupStatesRepository : RepositoryBase<UpdateGroupStateAccessor>
   {
      internal UpdateGroupStatesRepository(SupportedVersion version) : base(version)
      {
      }

      internal Task<IReadOnlyList<UpdateGroupStateAccessor>> LoadUpdateGroupStatesAsync(CancellationToken cancellationToken)
      {
         // Returns the task from GetAllAsync directly, so results and any cancellation reach the
         // caller unchanged.
         return GetAllAsync(cancellationToken);
      }
   }
}
