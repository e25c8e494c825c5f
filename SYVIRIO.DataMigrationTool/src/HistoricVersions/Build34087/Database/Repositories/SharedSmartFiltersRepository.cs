/*
 * Stores smart filter groups. DeleteByName removes the groups whose InstanceName matches and
 * commits immediately, and LoadSmartFilters returns every stored group.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Management;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.SmartFilter;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories
{
    internal sealed class SharedSmartFiltersRepository : RepositoryBase<SmartFilterGroupAccessor>
    {
        public void DeleteByName(string name)
        {
            DeleteWhere(entity => entity.InstanceName == name);
            CommitChanges();
        }

        public IReadOnlyList<SmartFilterGroupAccessor> LoadSmartFilters()
        {
            return GetAll();
        }
    }
}
