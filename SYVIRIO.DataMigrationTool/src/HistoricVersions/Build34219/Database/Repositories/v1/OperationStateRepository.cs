/*
 * Loads all v1 operation state rows through RepositoryBase, bound to the SupportedVersion it
 * receives.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
   internal sealed class OperationStateRepository : RepositoryBase<OperationStateAccessor>
   {
      internal OperationStateRepository(SupportedVersion version) : base(version)
      {
      }

      internal Task<IReadOnlyList<OperationStateAccessor>> LoadOperationStatesAsync(CancellationToken cancellationToken)
      {
         // Returns GetAllAsync's task directly instead of awaiting it, so no extra async state
         // machine is created.
         return GetAllAsync(cancellationToken);
      }
   }
}
