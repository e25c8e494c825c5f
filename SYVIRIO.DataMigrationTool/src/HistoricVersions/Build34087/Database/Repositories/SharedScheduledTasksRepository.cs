/*
 * Stores scheduled tasks keyed by InstanceName. The single-item methods commit at once. The batch
 * methods queue every delete or upsert inside one database transaction and commit once. They roll
 * back and return false when CommitChangesAsync reports failure. SqlException and
 * ArgumentException are logged and turned into false, while any other exception, cancellation
 * included, propagates to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Diagnostics.SymbolStore;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.DataMigrationTool.Properties;
using SYVIRIO.Controllers.DatabaseSchema;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories
{
    internal sealed class SharedScheduledTasksRepository : RepositoryBase<ScheduledTaskAccessor>
    {
        public void DeleteByName(string name)
        {
            DeleteWhere(entity => entity.InstanceName == name);
            CommitChanges();
        }

        public async Task<bool> DeleteScheduledTasksAsync(IReadOnlyList<ScheduledTaskAccessor> accessors, CancellationToken ct)
        {
            try
            {
                // The transaction makes the whole batch persist together or not at all.
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // An empty list queues nothing, but the commit and transaction still run.
                    foreach (var taskAccessor in accessors)
                    {
                        DeleteWhere(accessor => accessor.InstanceName == taskAccessor.InstanceName);
                    }

                    // A false commit result means the changes were not saved, so the transaction
                    // is rolled back before returning false.
                    if (!await CommitChangesAsync(ct).ConfigureAwait(false))
                    {
                        transaction.Rollback();
                        return false;
                    }

                    transaction.Commit();
                    return true;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logging.WriteLog(Resources.SqlErrorAccessingDatabase_1, ex.Message);
                return false;
            }
            catch (ArgumentException ex)
            {
                Logging.WriteLog(Resources.SqlErrorAccessingDatabase_1, ex.Message);
                return false;
            }
        }

        public async Task<ScheduledTaskAccessor> GetByNameAsync(string name, CancellationToken ct)
        {
            var result = await GetWhereAsync(accessor => accessor.InstanceName == name, ct).ConfigureAwait(false);
            // Returns the first match, or null when the query yields null or no rows.
            return result == null || result.Count == 0 ? null : result[0];
        }

        public bool SaveScheduledTask(ScheduledTaskAccessor accessor)
        {
            AddOrUpdate(accessor);
            // Returns the commit result, so false means the task was not saved.
            return CommitChanges();
        }

        public async Task<bool> SaveScheduledTasksAsync(IReadOnlyList<ScheduledTaskAccessor> accessors, CancellationToken ct)
        {
            try
            {
                // Same all-or-nothing pattern as DeleteScheduledTasksAsync, with AddOrUpdate in
                // place of deletes.
                using (var transaction = Context.Database.BeginTransaction())
                {
                    foreach (var accessor in accessors)
                    {
                        AddOrUpdate(accessor);
                    }

                    if (!await CommitChangesAsync(ct).ConfigureAwait(false))
                    {
                        transaction.Rollback();
                        return false;
                    }

                    transaction.Commit();
                    return true;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logging.WriteLog(Resources.SqlErrorAccessingDatabase_1, ex.Message);
                return false;
            }
            catch (ArgumentException ex)
            {
                Logging.WriteLog(Resources.SqlErrorAccessingDatabase_1, ex.Message);
                return false;
            }
        }
    }
}
