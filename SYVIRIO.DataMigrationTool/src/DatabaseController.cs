/*
 * Creates, versions and migrates the shared storage SQL Server database through Entity Framework
 * 6. CreateConnectionString builds an integrated-security connection string, and the other methods
 * take that string as plain text. UpdateDatabase reads the newest migration id recorded in the
 * target database and the newest id compiled into the application, and scripts the migrations
 * between them. Inside one transaction it then runs that script, empties every table whose name
 * ends in Accessors and calls the caller's seed delegate. CreateDatabase and
 * SeedDatabaseVersionsAsync each open and dispose their own context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Migrations;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087;

namespace SYVIRIO.DataMigrationTool
{
    internal static class DatabaseController
    {
        /// <summary>
        /// Guards only the builder construction in CreateConnectionString; no other member takes
        /// this lock.
        /// </summary>
        private static readonly object _connectionStateLock = new object();

        /// <summary>
        /// The LIKE pattern matches by suffix, so it selects every table whose name ends in
        /// Accessors, and EmptyAllTables deletes the rows of all of them.
        /// </summary>
        private const string GetTableNamesQuery = "SELECT Name FROM sys.tables WHERE Name LIKE '%Accessors'";

        /// <summary>
        /// Uses Windows integrated security, so no user name or password goes into the string; both
        /// arguments must be non-empty.
        /// </summary>
        public static SqlConnectionStringBuilder CreateConnectionString(string databaseName, string serverName)
        {
            Argument.NotNullOrEmpty(databaseName, nameof(databaseName));
            Argument.NotNullOrEmpty(serverName, nameof(serverName));

            SqlConnectionStringBuilder connectionStringBuilder;

            lock (_connectionStateLock)
            {
                connectionStringBuilder = new SqlConnectionStringBuilder
                                              {
                                                  DataSource = serverName, InitialCatalog = databaseName, IntegratedSecurity = true
                                              };
            }

            return connectionStringBuilder;
        }

        public static void CreateDatabase(string connectionString)
        {
            Argument.NotNullOrEmpty(connectionString, nameof(connectionString));

            using(var databaseContext = new SharedStorageContext(connectionString))
            {

                // The initializer is called directly rather than registered, so the
                // create-if-absent check runs once, here, against the given connection.
                var createDatabase = new CreateDatabaseIfNotExists<SharedStorageContext>();
                createDatabase.InitializeDatabase(databaseContext);
            }
        }

        public static async Task SeedDatabaseVersionsAsync(string connectionString, CancellationToken cancellationToken)
        {
            Argument.NotNullOrEmpty(connectionString, nameof(connectionString));

            using (var databaseContext = new SharedStorageContext(connectionString))
            {
                Logging.WriteLog("Seeding versions. Shared Smart Filter Version: " + 2);
                var versions = MigrationUtilities.BuildVersions().ToArray();
                // AddOrUpdate without an identifier expression matches on the entity key, so
                // running the seed again updates existing version rows instead of inserting
                // duplicates.
                databaseContext.Versions.AddOrUpdate(versions);
                await databaseContext.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        public static void UpdateDatabase(string connectionString, SupportedVersion version, Action<bool, DbContext> databaseSeedMethod)
        {
            Argument.NotNullOrEmpty(connectionString, nameof(connectionString));
            Argument.NotNull(databaseSeedMethod, nameof(databaseSeedMethod));

            // Empty string when the database has no migration history yet; see
            // GetLatestMigrationIdFromExistingDatabase.
            var startMigrationId = GetLatestMigrationIdFromExistingDatabase(connectionString);
            var endMigrationId = GetLatestMigrationIdFromApplication();

            var migrator = new DbMigrator(new SharedStorageDbConfiguration());
            var migrationScriptingDecorator = new MigratorScriptingDecorator(migrator);

            // The script is built before the transaction opens, so on failure only its execution
            // is rolled back.
            var sqlScript = migrationScriptingDecorator.ScriptUpdate(startMigrationId, endMigrationId);

            // Both contexts below run inside this scope. If the script, the delete or the seed
            // throws, Complete is never reached, and disposing the scope rolls all of it back.
            using (var scope = new TransactionScope())
            {

                // The script runs through a context chosen by the detected source version, not
                // always through the current SharedStorageContext.
                using (var databaseContext = CreateDatabaseContextFromVersion(connectionString, version))
                {
                    databaseContext.Database.ExecuteSqlCommand(sqlScript);

                    // Old Accessors rows are removed after the schema change and before seeding,
                    // so the seed delegate writes into empty tables.
                    EmptyAllTables(databaseContext);

                    databaseContext.SaveChanges();
                }

                // Seed new version

                using (var databaseContext = new SharedStorageContext(connectionString))
                {

                    try
                    {
                        // The delegate gets false as its first argument and the fresh
                        // current-schema context; its changes are saved on the next line.
                        databaseSeedMethod.Invoke(false, databaseContext);

                        databaseContext.SaveChanges();
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteLog(ex);
                        // Rethrows after logging so the exception leaves the scope uncompleted and
                        // the whole update rolls back.
                        throw;
                    }
                }

                scope.Complete();
            }
        }

        private static DbContext CreateDatabaseContextFromVersion(string connectionString, SupportedVersion version)
        {
            // Only Version20192 gets SharedStorageContext34087; every other version, Unknown
            // included, uses the current SharedStorageContext.
            if (version == SupportedVersion.Version20192)
            {
                return new SharedStorageContext34087(connectionString);
            }

            return new SharedStorageContext(connectionString);
        }

        private static void EmptyAllTables(DbContext databaseContext)
        {
            // Clear all active and deleted settings
            var tableNames = databaseContext.Database.SqlQuery<string>(GetTableNamesQuery).ToArray();

            var deleteStringBuilder = new StringBuilder();

            foreach (var t in tableNames)
            {
                // Doubles any closing bracket so the name stays inside its bracket quoting; for
                // example A]Accessors becomes DELETE FROM [A]]Accessors]; . All the deletes go to
                // the server as one batch below.
                deleteStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "DELETE FROM [{0}]; ", t.Replace("]", "]]"));
            }

            databaseContext.Database.ExecuteSqlCommand(deleteStringBuilder.ToString());
        }

        private static string GetLatestMigrationIdFromApplication()
        {
            // GetLocalMigrations lists ids oldest first, so Last is the newest one; Last throws
            // InvalidOperationException if the configuration has no migrations.
            return new DbMigrator(new SharedStorageDbConfiguration()).GetLocalMigrations().Last();
        }

        private static string GetLatestMigrationIdFromExistingDatabase(string connectionString)
        {
            using (var databaseContext = new SharedStorageContext(connectionString))
            {
                IEnumerable<string> items;
                try
                {
                    // The query is deferred, so Any runs it inside the try and an error there is
                    // caught below; Last enumerates it again. Ascending order makes Last the
                    // highest id.
                    items = databaseContext.Database.SqlQuery<string>("SELECT MigrationId FROM dbo.__MigrationHistory ORDER BY MigrationId ASC");

                    if (!items.Any())
                    {
                        return string.Empty;
                    }
                }
                // Accessors tables before migration support
                catch (SqlException sqlException) when (sqlException.Number == ErrorCodes.InvalidObjectName)
                {
                    Logging.WriteLog(sqlException);
                    return string.Empty;
                }
                return items.Last();
            }
        }
    }
}
