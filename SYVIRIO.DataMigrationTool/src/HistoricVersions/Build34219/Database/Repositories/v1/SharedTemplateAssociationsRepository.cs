/*
 * Loads all v1 template association rows through RepositoryBase for the SupportedVersion given at
 * construction.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
   internal sealed class SharedTemplateAssociationsRepository : RepositoryBase<TemplateAssociationAccessor>
   {
      internal SharedTemplateAssociationsRepository(SupportedVersion version) : base(version)
      {
      }

      internal Task<IReadOnlyList<TemplateAssociationAccessor>> LoadTemplateAssignmentsAsync(CancellationToken cancellationToken)
      {
         // Despite the method's name, this returns every TemplateAssociationAccessor row by
         // forwarding GetAllAsync's task.
         return GetAllAsync(cancellationToken);
      }
   }
}
