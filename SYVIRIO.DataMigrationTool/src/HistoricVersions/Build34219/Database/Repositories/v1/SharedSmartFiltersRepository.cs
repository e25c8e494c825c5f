/*
 * Loads all v1 smart filter group rows through RepositoryBase; these are the rows that
 * SmartFilterGroupConverterV1 takes as input.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
   internal sealed class SharedSmartFiltersRepository : RepositoryBase<SmartFilterGroupAccessor>
   {
      internal SharedSmartFiltersRepository(SupportedVersion version) : base(version)
      {
      }

      public Task<IReadOnlyList<SmartFilterGroupAccessor>> LoadSmartFiltersAsync(CancellationToken cancellationToken)
      {
         // Returns GetAllAsync's task directly. Unlike the other loaders, this method is public.
         return GetAllAsync(cancellationToken);
      }
   }
}
