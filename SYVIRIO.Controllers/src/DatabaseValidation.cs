/*
 * Checks whether the configured shared storage database exists and matches the schema the
 * application expects, then reduces the outcome to a DatabaseState plus a resource message.
 * IsDatabaseValidAsync first tests the file and the database. It then hands the connection string
 * to IsDatabaseUpToDateAsync. That method compares the newest local migration id with the newest
 * row in __MigrationHistory and combines the result with a per-table version check against
 * TableVersions.Versions. The table check throws VersionNotFoundException for a missing or empty
 * version store, which the up-to-date methods turn into NoVersions. The sync and async paths
 * mirror each other line for line, so a change to one must be made to the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core;
using System.Data.SqlClient;

using MELRERO.Core;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Migrations;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Provides methods to validate shared storage database.
    /// </summary>
    public static class DatabaseValidation
    {
        /// <summary>
        /// Determines if the provided connection string points to an existing file.
        /// </summary>
        /// <param name="connectionSettings">The connection settings.</param>
        public static bool DoesConnectionStringExist(DatabaseConnectionSettings connectionSettings)
        {
            Argument.NotNull(connectionSettings, nameof(connectionSettings));

            // Only checks that the file named by FilePath is on disk; it says nothing about
            // whether that file holds a usable database, which DoesDatabaseExist covers through
            // the connection string.
            return File.Exists(connectionSettings.FilePath);
        }

        /// <summary>
        /// Determines if the database exists.
        /// </summary>
        /// <param name="connectionSettings">The connection settings to use to attempt a connection.</param>
        public static bool DoesDatabaseExist(DatabaseConnectionSettings connectionSettings)
        {
            Argument.NotNull(connectionSettings, nameof(connectionSettings));

            // Unlike the file check, this goes through Entity Framework with the full connection
            // string, so it needs the database to be reachable.
            return Database.Exists(connectionSettings.ConnectionString);
        }

        /// <summary>
        /// Launches the data migration tool.
        /// </summary>
        public static void LaunchMigrationTool()
        {
            // With UseShellExecute the shell starts whatever the configured path points to.
            // Failures other than a user cancellation are logged with the path and native error
            // code rather than thrown.
            var startInfo = new ProcessStartInfo(PropertiesController.DataMigrationToolExecutablePath)
            {
                UseShellExecute = true
            };

            try
            {
                Process.Start(startInfo);
            }
            catch (Win32Exception ex)
            {
                const int canceled = 1223; // user cancellation, nothing to report

                if (ex.NativeErrorCode != canceled)
                {
                    Logging.WriteLog(Properties.Resources.ProcessStartError_2, startInfo.FileName, ex.NativeErrorCode);
                }
            }
        }

        /// <summary>
        /// Determines if all the tables are up-to-date.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        /// <param name="migrating">Whether this is a migration check.</param>
        public static DatabaseState IsDatabaseUpToDate(string connectionString, bool migrating)
        {
            Argument.NotNullOrEmpty(connectionString, nameof(connectionString));

            // use a special migrator (no sql generator) for cross version (migration) checks
            string latestMigrationId = migrating
                    ? GetLatestMigrationIdFromApplication(connectionString)
                    : GetLatestMigrationIdFromApplication();

            // The migration id lookups above run before this try block, so their exceptions are
            // not mapped to a DatabaseState and reach the caller.
            try
            {
                string latestMigrationOnExistingDb = GetLatestMigrationIdFromExistingDatabase(connectionString);
                // Uses an ordinal, case-insensitive comparison. An empty id from
                // GetLatestMigrationIdFromExistingDatabase (no history table or no rows) counts as
                // a mismatch whenever the application has a migration id.
                bool migrationMismatch = !string.Equals(latestMigrationId, latestMigrationOnExistingDb, StringComparison.OrdinalIgnoreCase);

                DatabaseState retVal = IsEveryTableVersionUpToDate(connectionString);

                // The migration check can only downgrade a Valid result; OldVersions, NoVersions
                // or NewVersions from the table check win. Example: every table version matches,
                // but the database's newest migration differs from the application's newest, so
                // the result becomes NewVersions.
                if (retVal == DatabaseState.Valid && migrationMismatch)
                {
                    Logging.WriteLog(Properties.Resources.MigrationExists); // audit
                    retVal = DatabaseState.NewVersions; //app too old
                }

                return retVal;
            }
            catch (VersionNotFoundException)
            {
                // Thrown by the table check when the version table is missing or returns no rows.
                return DatabaseState.NoVersions;
            }
            catch (EntityException ex)
            {
                // Only EntityException is mapped to Error; other exception types propagate to the
                // caller.
                Logging.WriteExceptionAndInnerExceptions(ex);
                return DatabaseState.Error;
            }
        }

        /// <summary>
        /// Determines if all the tables are up-to-date.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        /// <param name="migrating">Whether this is a migration check.</param>
        public static async System.Threading.Tasks.Task<DatabaseState> IsDatabaseUpToDateAsync(
            string connectionString,
            bool migrating,
            System.Threading.CancellationToken cancellationToken)
        {
            // Mirrors IsDatabaseUpToDate. Only the table version query is awaited and takes the
            // token; the migration id lookups run synchronously on the calling thread.
            Argument.NotNullOrEmpty(connectionString, nameof(connectionString));

            // use a special migrator (no sql generator) for cross version (migration) checks
            string latestMigrationId = migrating
                    ? GetLatestMigrationIdFromApplication(connectionString)
                    : GetLatestMigrationIdFromApplication();

            try
            {
                string latestMigrationOnExistingDb = GetLatestMigrationIdFromExistingDatabase(connectionString);
                bool migrationMismatch = !string.Equals(latestMigrationId, latestMigrationOnExistingDb,
                    StringComparison.OrdinalIgnoreCase);

                // ConfigureAwait(false) lets the rest of the method run on any thread, so nothing
                // after this point may depend on a captured synchronization context.
                var retVal = await IsEveryTableVersionUpToDateAsync(
                    connectionString,
                    cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);

                if (retVal == DatabaseState.Valid && migrationMismatch)
                {
                    Logging.WriteLog(Properties.Resources.MigrationExists); // audit
                    retVal = DatabaseState.NewVersions; // app is too old
                }

                return retVal;
            }
            catch (VersionNotFoundException)
            {
                return DatabaseState.NoVersions;
            }
            catch (EntityException ex)
            {
                Logging.WriteExceptionAndInnerExceptions(ex);
                return DatabaseState.Error;
            }
        }

        /// <summary>
        /// Reads connection settings from the config file and pairs each outcome with a user-facing
        /// resource message. Existence is checked first, so a missing file or database returns
        /// Missing without querying migrations.
        /// </summary>
        public static async System.Threading.Tasks.Task<(DatabaseState databaseState, string message)> IsDatabaseValidAsync(
            System.Threading.CancellationToken cancellationToken)
        {
            var connectionSettings = DatabaseConnectionSettingsFactory.CreateFromConfigFile();
            // The || short-circuits, so the database connection is only attempted when the file
            // exists.
            if (!DoesConnectionStringExist(connectionSettings) ||
                !DoesDatabaseExist(connectionSettings))
            {
                return (DatabaseState.Missing, Properties.Resources.DatabaseNotFound);
            }

            DatabaseState databaseState = await IsDatabaseUpToDateAsync(
                connectionSettings.ConnectionString,
                migrating: false,
                cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            switch (databaseState)
            {
                case DatabaseState.NoVersions:
                case DatabaseState.OldVersions:
                    return (databaseState, Properties.Resources.DatabaseVersionError);

                case DatabaseState.NewVersions:
                    return (databaseState, Properties.Resources.ProductVersionError);

                case DatabaseState.Error:
                    return (databaseState, Properties.Resources.ErrorAccessingDatabase);

                // Reached for Valid. A valid database is further reported as
                // DataMigrationAvailable when the properties controller reports an available
                // migration, with the same success message.
                default:

                    if (PropertiesController.IsMigrationAvailable())
                    {
                        return (DatabaseState.DataMigrationAvailable, Properties.Resources.DatabaseValidationSuccess);
                    }

                    return (DatabaseState.Valid, Properties.Resources.DatabaseValidationSuccess);
            }
        }

        /// <summary>
        /// Compares each shared storage table version with application expected version.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        public static DatabaseState IsEveryTableVersionUpToDate(string connectionString)
        {
            // Returns the first non-Valid state met while walking TableVersions.Versions in its
            // enumeration order. When several tables are off, the reported state therefore depends
            // on that order.
            using (var sharedContext = new SharedStorageContext(connectionString))
            {
                IReadOnlyList<VersionAccessor> versionsInDatabase = null;

                try
                {
                    versionsInDatabase = sharedContext.GetDbVersions();
                }
                catch (Exception ex) when (ex is DatabaseFrameworkException)
                {
                    // Walks the inner exception chain looking for a SQL invalid-object-name error,
                    // meaning the version table itself does not exist. That case becomes
                    // VersionNotFoundException (NoVersions for callers); any other framework
                    // failure returns Error.
                    while (ex.InnerException != null)
                    {
                        var innerException = ex.InnerException as SqlException;
                        if (innerException != null &&
                            innerException.Number == ErrorCodes.InvalidObjectName)
                        {
                            throw new VersionNotFoundException();
                        }

                        ex = ex.InnerException;
                    }

                    return DatabaseState.Error;
                }

                // Other framework errors are reported as Error above; a null or empty list is
                // reported as NoVersions.
                if (versionsInDatabase == null || !versionsInDatabase.Any())
                {
                    throw new VersionNotFoundException();
                }

                // Keys are InstanceName and are compared case-sensitively with the default
                // comparer. ToDictionary throws ArgumentException on duplicate instance names.
                var versionsDictionary = versionsInDatabase.ToDictionary(
                    version => version.InstanceName,
                    version => version.Version);

                foreach (var versionEntry in TableVersions.Versions)
                {
                    DatabaseState versionState = IsTableVersionUpToDate(versionsDictionary, versionEntry.Key, versionEntry.Value);
                    if (versionState != DatabaseState.Valid)
                    {
                        return versionState;
                    }
                }

                return DatabaseState.Valid;
            }
        }

        /// <summary>
        /// Compares each shared storage table version with application expected version.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        public static async System.Threading.Tasks.Task<DatabaseState> IsEveryTableVersionUpToDateAsync(
            string connectionString,
            System.Threading.CancellationToken cancellationToken)
        {
            // Same logic as IsEveryTableVersionUpToDate with the version query awaited; the
            // cancellation token reaches only GetDbVersionsAsync.
            using (var sharedContext = new SharedStorageContext(connectionString))
            {
                IReadOnlyList<VersionAccessor> versionsInDatabase = null;

                try
                {
                    versionsInDatabase = await sharedContext.GetDbVersionsAsync(cancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is DatabaseFrameworkException)
                {
                    while (ex.InnerException != null)
                    {
                        var innerException = ex.InnerException as SqlException;
                        if (innerException != null &&
                            innerException.Number == ErrorCodes.InvalidObjectName)
                        {
                            throw new VersionNotFoundException();
                        }

                        ex = ex.InnerException;
                    }

                    return DatabaseState.Error;
                }

                if (versionsInDatabase == null || !versionsInDatabase.Any())
                {
                    throw new VersionNotFoundException();
                }

                var versionsDictionary = versionsInDatabase.ToDictionary(
                    version => version.InstanceName,
                    version => version.Version);

                foreach (var versionEntry in TableVersions.Versions)
                {
                    DatabaseState versionState = IsTableVersionUpToDate(versionsDictionary, versionEntry.Key, versionEntry.Value);
                    if (versionState != DatabaseState.Valid)
                    {
                        return versionState;
                    }
                }

                return DatabaseState.Valid;
            }
        }

        #region Private Members

        /// <summary>
        /// Gets the last migration id in the application.
        /// </summary>
        private static string GetLatestMigrationIdFromApplication()
        {
            var migrator = new DbMigrator(new SharedStorageDbConfiguration());

            // GetLocalMigrations lists the migration ids defined in the application, and Last
            // takes the final one. Last throws InvalidOperationException if the list is empty.
            return migrator.GetLocalMigrations().Last();
        }

        /// <summary>
        /// Gets the last migration id in the application.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        private static string GetLatestMigrationIdFromApplication(string connectionString)
        {
            using (var context = new SharedStorageContext(connectionString))
            {
                // Unlike the parameterless overload, the migrator is bound to a context built from
                // the given connection string; the context is disposed as soon as the id is read.
                var migrator = new DbMigrator(new SharedStorageDbConfiguration(), context);

                return migrator.GetLocalMigrations().Last();
            }
        }

        /// <summary>
        /// Gets the last migration id in the current database.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        private static string GetLatestMigrationIdFromExistingDatabase(string connectionString)
        {
            using (var context = new SharedStorageContext(connectionString))
            {
                IEnumerable<string> allMigrations;
                try
                {
                    // SqlQuery is deferred, so the query actually executes at Any() inside the
                    // try. Ascending order makes Last return the highest id.
                    allMigrations = context.Database.SqlQuery<string>("SELECT MigrationId FROM dbo.__MigrationHistory ORDER BY MigrationId ASC");
                    if (!allMigrations.Any())
                    {
                        return string.Empty;
                    }
                }
                catch (SqlException ex) when (ex.Number == ErrorCodes.InvalidObjectName)
                {
                    // A missing __MigrationHistory table is logged and treated like an empty
                    // history, returning an empty id.
                    Logging.WriteLog(ex);
                    return string.Empty;
                }

                return allMigrations.Last();
            }
        }

        /// <summary>
        /// Returns whether the required version is greater than the version in the database.
        /// If not, compares if the required version is less than, or not, either.
        /// </summary>
        private static DatabaseState IsTableVersionUpToDate(IReadOnlyDictionary<string, int> versionsDictionary,
            string tableName, int version)
        {
            // Example: with a required version of 3, a database value of 2 gives OldVersions, 3
            // gives Valid and 4 gives NewVersions. A table absent from the dictionary gives
            // NoVersions.
            if (!versionsDictionary.TryGetValue(tableName, out int versionInDb))
            {
                return DatabaseState.NoVersions;
            }

            if (versionInDb < version)
            {
                return DatabaseState.OldVersions;
            }

            return versionInDb == version ? DatabaseState.Valid : DatabaseState.NewVersions;
        }

        #endregion
    }
}
