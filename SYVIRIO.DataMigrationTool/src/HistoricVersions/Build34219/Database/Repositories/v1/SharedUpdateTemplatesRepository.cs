/*
 * Loads all v1 update template rows through RepositoryBase; these rows back the CustomTemplates
 * set in both storage contexts.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
   internal sealed class SharedUpdateTemplatesRepository : RepositoryBase<UpdateTemplateAccessor>
   {
      internal SharedUpdateTemplatesRepository(SupportedVersion version) : base(version)
      {
      }

      internal Task<IReadOnlyList<UpdateTemplateAccessor>> LoadCustomTemplatesAsync(CancellationToken cancellationToken)
      {
         // Passes GetAllAsync's task through to the caller without awaiting it.
         return GetAllAsync(cancellationToken);
      }
   }
}
