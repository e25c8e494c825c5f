using System;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Migrations;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using Xunit;

namespace SYVIRIO.DataMigrationTool.Tests
{
    /// <summary>
    /// The console migrator as App.Main runs it when the program is started with arguments.
    /// </summary>
    public sealed class ConsoleMigratorTests
    {
        /// <summary>
        /// App.Main sets up the program's message aggregator on its UI thread (a foreground STA thread) first.
        /// </summary>
        static ConsoleMigratorTests()
        {
            var thread = new Thread(UserControls.StateEventAggregator.InitDefault);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
        }

        [Fact]
        public void SwitchesAreReadInAnyCaseAndPermissionsTakeEveryGroup()
        {
            using (var migrator = new ConsoleMigrator(new[] { "-sccmserver", "site01", "-PERMISSIONS", "Admins", "Operators", "-SqlInstance", "db01" }, null))
            {
                // The values the later steps read: the site server, the SQL instance, the groups granted the roles.
                object Read(string field) => typeof(ConsoleMigrator).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(migrator);
                Assert.True(migrator.ProcessCommandLineArguments());
                Assert.Equal("site01", Read("_sccmServerName"));
                Assert.Equal("db01", Read("_sqlInstance"));
                Assert.Equal(new[] { "Admins", "Operators" }, (System.Collections.Generic.List<string>)Read("_permissionsGroups"));
            }
        }

        [Fact]
        public void ValueWithoutSwitchIsRefused()
        {
            using (var migrator = new ConsoleMigrator(new[] { "-SQLINSTANCE", "db01", "stray" }, null))
            {
                Assert.False(migrator.ProcessCommandLineArguments());
            }
        }

        [Fact]
        public void MissingSiteServerFailsValidation()
        {
            using (var migrator = new ConsoleMigrator(new[] { "-SQLINSTANCE", "db01", "-DATABASENAME", "Updates" }, null))
            {
                Assert.True(migrator.ProcessCommandLineArguments());
                Assert.False(migrator.ValidateParameters());
            }
        }

        /// <summary>
        /// The account's principal name comes from the directory: for the current user, or for the account given.
        /// </summary>
        [Fact]
        public void ValidationResolvesTheAccountWithAndWithoutUserName()
        {
            var database = new[] { "-SCCMSERVER", "site01", "-SQLINSTANCE", "db01", "-DATABASENAME", "Updates" };
            using (var migrator = new ConsoleMigrator(database, null))
            {
                Assert.True(migrator.ProcessCommandLineArguments());
                Assert.True(migrator.ValidateParameters());
            }

            using (var migrator = new ConsoleMigrator(database.Concat(new[] { "-USERNAME", Environment.MachineName + "\\" + Environment.UserName }).ToArray(), null))
            {
                Assert.True(migrator.ProcessCommandLineArguments());
                Assert.True(migrator.ValidateParameters());
            }
        }

        [Fact]
        public void UsageNamesEverySwitch()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                ConsoleMigrator.PrintUsage();
            }
            finally
            {
                Console.SetOut(console);
            }

            foreach (var name in new[] { "-SCCMSERVER", "-USERNAME", "-SQLINSTANCE", "-DATABASENAME", "-PASSWORD", "-PERMISSIONS" })
            {
                Assert.Contains(name, output.ToString());
            }
        }

        /// <summary>
        /// With no earlier install found, the console migration makes the database on the SQL Server stand-in (the
        /// test's app.config registers it, as the program's does) from the migrations and seeds its table versions;
        /// once the console has saved the connection, the console's own check finds it valid.
        /// </summary>
        [Fact]
        public async Task ANewInstallMakesTheDatabaseThatTheConsoleFindsValid()
        {
            using (var database = new StandInDatabase())
            {
                Assert.Equal(DatabaseState.Missing, (await DatabaseValidation.IsDatabaseValidAsync(CancellationToken.None)).databaseState);
                database.Settings.SetConnectionStringSettings(DatabaseController.CreateConnectionString(database.Name, "localhost"));
                var controller = new MigrationController(SupportedVersion.None, database.Settings, new SccmConnection(), CancellationToken.None);

                (bool success, string message) = await controller.PerformMigrationAsync("user@contoso.com", "CONTOSO\\user");

                Assert.True(success, message);
                database.Settings.CommitConnectionStringSettings();
                Assert.Equal(DatabaseState.Valid, (await DatabaseValidation.IsDatabaseValidAsync(CancellationToken.None)).databaseState);
                Assert.Equal(TableVersions.Versions.Count, new SharedStorageContext(database.Settings.ConnectionString).GetDbVersions().Count);
            }
        }

        /// <summary>
        /// An existing database needs no database switches: the console migrates it with the stored connection, which
        /// it keeps (the version, set after validation as App.Main runs it, is the one DetermineVersionAsync finds for a database
        /// install, which Mono can't run).
        /// </summary>
        [Fact]
        public async Task AnExistingDatabaseKeepsItsConnectionWithoutDatabaseSwitches()
        {
            using (var database = new StandInDatabase())
            using (var migrator = new ConsoleMigrator(new[] { "-SCCMSERVER", "site01" }, new SccmConnection()))
            {
                database.Settings.SetConnectionStringSettings(DatabaseController.CreateConnectionString(database.Name, "localhost"));
                database.Settings.CommitConnectionStringSettings();
                new DbMigrator(new SharedStorageDbConfiguration()).Update();
                Assert.True(migrator.ProcessCommandLineArguments());
                Assert.True(migrator.ValidateParameters());
                typeof(ConsoleMigrator).GetField("_version", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(migrator, SupportedVersion.VersionNext);

                await migrator.PerformMigrationAsync();

                var stored = new DatabaseConnectionSettings();
                stored.Load();
                Assert.Equal((database.Name, "localhost"), (stored.DatabaseName, stored.ServerInstance));
            }
        }

        /// <summary>
        /// A database of an earlier build (fewer migrations, an older table version) is scripted up to the last
        /// migration, emptied and seeded in one transaction scope, as the migration updates it; a seed that fails
        /// leaves it as it was.
        /// </summary>
        [Fact]
        public async Task AnOlderDatabaseIsUpdatedInOneTransaction()
        {
            using (var database = new StandInDatabase())
            {
                database.Settings.SetConnectionStringSettings(DatabaseController.CreateConnectionString(database.Name, "localhost"));
                database.Settings.CommitConnectionStringSettings();
                string connectionString = database.Settings.ConnectionString;
                new DbMigrator(new SharedStorageDbConfiguration()).Update("202005071435052_DropSharedSettingsAccessor");
                using (var context = new SharedStorageContext(connectionString))
                {
                    context.Versions.AddRange(TableVersions.Versions.Select(version => new VersionAccessor(version.Key, version.Key == "ScheduledTaskAccessor" ? 1 : version.Value)));
                    context.SmartFilters.Add(new SmartFilterGroupAccessor(new SmartFilterGroup(GroupTypes.Package, "Acme", MatchStyle.All)));
                    context.SaveChanges();
                }

                Assert.Equal(DatabaseState.OldVersions, await DatabaseValidation.IsDatabaseUpToDateAsync(connectionString, true, CancellationToken.None));

                Assert.Throws<InvalidOperationException>(() => DatabaseController.UpdateDatabase(connectionString, SupportedVersion.Version20201, (independent, context) => throw new InvalidOperationException()));
                Assert.Equal(DatabaseState.OldVersions, DatabaseValidation.IsDatabaseUpToDate(connectionString, false));
                Assert.Single(new SharedStorageContext(connectionString).SmartFilters);

                DatabaseController.UpdateDatabase(connectionString, SupportedVersion.Version20201, (independent, context) => context.Set<VersionAccessor>().AddRange(MigrationUtilities.BuildVersions()));
                Assert.Equal(DatabaseState.Valid, DatabaseValidation.IsDatabaseUpToDate(connectionString, false));
                Assert.Empty(new SharedStorageContext(connectionString).SmartFilters);
            }
        }

        /// <summary>
        /// A database of its own on the stand-in, with the machine's connection file put back and the database
        /// removed afterwards.
        /// </summary>
        private sealed class StandInDatabase : IDisposable
        {
            private readonly string _backup;

            public StandInDatabase()
            {
                Settings = new DatabaseConnectionSettings();
                _backup = File.Exists(Settings.FilePath) ? File.ReadAllText(Settings.FilePath) : null;
                File.Delete(Settings.FilePath);
                Settings.Load();
            }

            public string Name { get; } = "Updates" + Guid.NewGuid().ToString("N");

            public DatabaseConnectionSettings Settings { get; }

            public void Dispose()
            {
                string connectionString = DatabaseController.CreateConnectionString(Name, "localhost").ConnectionString;
                if (Database.Exists(connectionString))
                    Database.Delete(connectionString);
                if (_backup == null)
                    File.Delete(Settings.FilePath);
                else
                    File.WriteAllText(Settings.FilePath, _backup);
            }
        }
    }
}
