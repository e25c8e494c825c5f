/*
 * Writes a batch of alert accessors through the shared context inside one explicit database
 * transaction, calling AddOrUpdate for each and committing once. Success comes back as a boolean.
 * SQL and argument exceptions are logged with their message and become false, while other
 * exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Diagnostics.SymbolStore;
using System.Management;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.DataMigrationTool.Properties;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.DataMigrationTool.Alerts;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories
{
    /// <summary>
    /// Saves every alert in one database transaction.
    /// </summary>
    internal sealed class SharedAlertsRepository : RepositoryBase<AlertsAccessor>
    {
        public bool SaveAlerts(IReadOnlyList<AlertsAccessor> accessors)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // An empty list adds nothing, yet still commits and returns true when
                    // CommitChanges succeeds.
                    foreach (var accessor in accessors)
                    {
                        AddOrUpdate(accessor);
                    }

                    // A failed commit rolls back, so no alert in the batch stays saved.
                    if (!CommitChanges())
                    {
                        transaction.Rollback();
                        return false;
                    }

                    // This runs only after CommitChanges reports success. If an exception escapes
                    // first, the transaction is never committed, and disposing it rolls it back.
                    transaction.Commit();
                    return true;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // By now the using block has disposed the transaction, and the same resource
                // message is logged for both caught exception types.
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
