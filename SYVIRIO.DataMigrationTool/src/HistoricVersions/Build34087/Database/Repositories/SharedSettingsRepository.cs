/*
 * Loads and saves the shared settings accessor. LoadSettings returns the first stored row, or null
 * if there is none. SaveSettingsAsync upserts one accessor and returns the asynchronous commit
 * result.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Diagnostics.SymbolStore;
using System.Threading;
using System.Threading.Tasks;
using System.Management;
using SYVIRIO.Controllers.DatabaseSchema;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories
{
    public sealed class SharedSettingsRepository : RepositoryBase<SharedSettingsAccessor>
    {
        public SharedSettingsAccessor LoadSettings()
        {
            var settings = GetAll();
            // Only the first row is used; any further rows are ignored.
            return settings.Count == 0 ? null : settings[0];
        }

        internal Task<bool> SaveSettingsAsync(SharedSettingsAccessor accessor, CancellationToken ct)
        {
            AddOrUpdate(accessor);
            return CommitChangesAsync(ct);
        }
    }
}
