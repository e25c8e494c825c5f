/*
 * Loads all v1 scheduled task rows through RepositoryBase; these are the rows that
 * ScheduledTaskConverterV1 takes as input.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
   internal sealed class SharedScheduledTasksRepository : RepositoryBase<ScheduledTaskAccessor>
   {
      internal SharedScheduledTasksRepository(SupportedVersion version) : base(version)
      {
      }

      internal Task<IReadOnlyList<ScheduledTaskAccessor>> LoadAllAsync(CancellationToken cancellationToken)
      {
         // Returns the task from GetAllAsync directly, so any cancellation reaches the caller
         // unchanged.
         return GetAllAsync(cancellationToken);
      }
   }
}
