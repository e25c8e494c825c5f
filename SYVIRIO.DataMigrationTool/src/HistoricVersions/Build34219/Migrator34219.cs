/*
 * Upgrades stored tables to the table versions this build expects. The migration runs in a fixed
 * order: LoadAsync reads each table's stored version and loads the old rows. Transform converts
 * those rows through TableTransformer. Save then writes them back through TableSaver inside a
 * MigratorRepository. The three calls share state through the instance fields. The migrator also
 * delegates task deletion and scheduling to the scheduler helpers, but it reports no tasks to
 * delete or schedule itself.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories.v1;
using SYVIRIO.UserControls;
using TaskScheduler = SYVIRIO.Controllers.Scheduler.TaskScheduler;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219
{
    public sealed class Migrator34219 : IMigrator
    {
        private readonly bool _firstRun;
        private readonly ISccmConnection _sccmConnection;
        private readonly SupportedVersion _version;
        /// <summary>
        /// Names of expected tables with no stored version row; Save passes each to SeedTable.
        /// </summary>
        private readonly List<string> _newTables = new List<string>();
        /// <summary>
        /// Filled by LoadAsync on a first run with each table's loaded rows and stored version;
        /// read by Transform.
        /// </summary>
        private Dictionary<string, (IReadOnlyList<SharedStorageAccessor> Accessors, int Version)> _accessorsToUpgrade;
        /// <summary>
        /// Filled by Transform and written out by Save, keyed by table name.
        /// </summary>
        private readonly Dictionary<string, IReadOnlyList<SharedStorageAccessor>> _upgradedAccessors = new Dictionary<string, IReadOnlyList<SharedStorageAccessor>>();

        public Migrator34219(bool firstRun, ISccmConnection sccmConnection, SupportedVersion version)
        {
            _firstRun = firstRun;
            _sccmConnection = sccmConnection;
            _version = version;
        }

        public IReadOnlyList<string> FindTasksToDelete()
        {
            return Array.Empty<string>();
        }

        public IReadOnlyList<(ScheduledTask scheduledTask, string name)> FindTasksToSchedule()
        {
            // Tuple element names do not affect the conversion, so this empty array satisfies the
            // declared return type.
            return Array.Empty<(ScheduledTask ScheduledTask, string ExecPath)>();
        }

        public async Task LoadAsync(string upnUsername, string samUsername, DatabaseConnectionSettings connectionSettings, CancellationToken cancellationToken)
        {
            Argument.NotNull(connectionSettings, nameof(connectionSettings));

            // When this is not the first run, nothing is loaded and _accessorsToUpgrade stays
            // unset, so Transform depends on a first-run load.
            if (!_firstRun)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, "dmt.Migrator34219.LoadAsync.NotFirstRun"));
                return;
            }

            IReadOnlyList<VersionAccessor> tableVersions;
            List<(string TableName, int Version)> upgradeTables = new List<(string TableName, int Version)>();

            using (VersionRepository repository = new VersionRepository(_version))
            {
                tableVersions = await repository.LoadTableVersionsAsync(cancellationToken).ConfigureAwait(false);
            }

            // Only tables listed in TableVersions.Versions are considered; stored versions for
            // other tables are ignored.
            foreach (string table in TableVersions.Versions.Keys)
            {
                // Table names are matched by exact, case-sensitive ordinal comparison against the
                // stored instance name.
                VersionAccessor tableVersion = tableVersions.FirstOrDefault(old => table.Equals(old.InstanceName, StringComparison.Ordinal));;
                if (tableVersion == null)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, $"dmt.Migrator34219.LoadAsync.AddingNewTable: {table}"));
                    _newTables.Add(table);
                }
                else if (tableVersion.Version <= TableVersions.Versions[table])
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, string.Format(CultureInfo.InvariantCulture, "dmt.Migrator34219.LoadAsync.FoundTableAtVersion: {0} {1}", table, tableVersion.Version)));
                    upgradeTables.Add((table, tableVersion.Version));
                }
                else if (tableVersion.Version > TableVersions.Versions[table])
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, string.Format(CultureInfo.InvariantCulture, "dmt.Migrator34219.LoadAsync.AttemptedDowngrade: {0} {1}", table, tableVersion.Version)));
                    // Thrown before any table is loaded, so a newer database aborts the whole
                    // load.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Version of {0} is newer than this product's expected version. Cannot downgrade.", table));
                }
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, "dmt.Migrator34219.LoadAsync.LoadingTablesFromDatabase"));
            var accessors = new Dictionary<string, (IReadOnlyList<SharedStorageAccessor> Accessors, int Version)>();
            foreach ((string, int) tuple in upgradeTables)
            {
                (string tableName, int oldVersion) = tuple;
                // Tables are loaded one after another. Dictionary.Add would throw if the same name
                // appeared twice.
                accessors.Add(tableName, (await TableLoader.LoadTableAsync(tableName, _version, oldVersion, cancellationToken).ConfigureAwait(false), oldVersion));
            }
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, "dmt.Migrator34219.LoadAsync.TableLoadComplete"));

            // Assigned only after every table loaded, so a cancelled or failed load leaves no
            // partial set behind.
            _accessorsToUpgrade = accessors;
        }

        public void PerformTaskDelete(string taskName)
        {
            MSTaskSchedulerTasks.DeleteTaskByName(taskName);
        }

        public void PerformTaskSchedule(ScheduledTask scheduledTask, Credential credential, string arguments)
        {
            Argument.NotNull(scheduledTask, nameof(scheduledTask));
            Argument.NotNull(credential, nameof(credential));
            Argument.NotNull(arguments, nameof(arguments));

            TaskScheduler.ScheduleTask(scheduledTask.Schedule, credential, scheduledTask.ScheduleDescription, arguments, scheduledTask.TaskName);
        }

        public void Save(bool asIndependentTransaction, DbContext dbContext)
        {
            // New Tables
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, "dmt.Migrator34219.LoadAsync.SeedingTables"));
            foreach (string table in _newTables)
            {
                // Seeding runs before the repository is created and does not use the passed
                // context.
                SeedTable(table);
            }

            // Updated Tables
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, "dmt.Migrator34219.LoadAsync.SavingTables"));

            MigratorRepository repository = new MigratorRepository(dbContext);
            // When false, no BeginMigration or FinishMigration is called here, and committing is
            // left to whoever owns the DbContext.
            if (asIndependentTransaction)
            {
                repository.BeginMigration();
            }

            foreach (string t in _upgradedAccessors.Keys)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, $"dmt.Migrator34219.LoadAsync.SavingTable: {t}"));
                TableSaver.SaveTable(t, _upgradedAccessors[t], repository);
            }

            if (asIndependentTransaction)
            {
                repository.FinishMigration();
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, "dmt.Migrator34219.Save.SaveComplete"));
        }

        /// <summary>
        /// Must follow a first-run LoadAsync. Because _upgradedAccessors.Add rejects duplicate
        /// keys, calling Transform twice on one instance throws on the first table already added.
        /// </summary>
        public void Transform(string username)
        {
            foreach (string t in _accessorsToUpgrade.Keys)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Operation, $"dmt.Migrator34219.Transform.TransformingTable: {t}"));
                // The stored version is passed so the transformer knows which version the loaded
                // rows start from.
                IReadOnlyList<SharedStorageAccessor> transformedList = TableTransformer.TransformTable(t, _accessorsToUpgrade[t].Accessors, _accessorsToUpgrade[t].Version);
                _upgradedAccessors.Add(t, transformedList);
            }
        }

        /// <summary>
        /// Intentionally empty for this build, so new tables are only recorded and nothing is
        /// written for them.
        /// </summary>
        private static void SeedTable(string table)
        {
            // Some tables may need to be seeded with data before being considered part of this released version. We have none for this version.
        }
    }
}
