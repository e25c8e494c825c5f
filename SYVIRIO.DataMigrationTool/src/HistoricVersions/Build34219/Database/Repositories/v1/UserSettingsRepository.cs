/*
 * Loads all v1 user settings rows through RepositoryBase. Besides the SupportedVersion, it is
 * built with a user principal name.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1
{
   internal sealed class UserSettingsRepository : RepositoryBase<UserSettingsAccessor>
   {
      private readonly string _userPrincipalName;

      internal UserSettingsRepository(string userPrincipalName, SupportedVersion version) : base(version)
      {
         // The name is stored as given, null included, and is fixed after construction.
         _userPrincipalName = userPrincipalName;
      }

      internal Task<IReadOnlyList<UserSettingsAccessor>> LoadAllAsync(CancellationToken cancellationToken)
      {
         // Returns GetAllAsync's task directly without awaiting it.
         return GetAllAsync(cancellationToken);
      }
   }
}
