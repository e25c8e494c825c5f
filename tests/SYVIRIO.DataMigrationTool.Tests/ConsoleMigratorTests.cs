using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.DatabaseSchema;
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
        /// With no earlier install found, the migration sets up a new database; with no SQL Server to reach, it ends in
        /// the server's connection error, which the console migrator logs.
        /// </summary>
        [Fact]
        public async Task MigrationWithoutServerReportsTheConnectionError()
        {
            var settings = new DatabaseConnectionSettings();
            settings.Load();
            settings.SetConnectionStringSettings(new SqlConnectionStringBuilder { DataSource = "tcp:localhost,1", InitialCatalog = "Updates", IntegratedSecurity = true, ConnectTimeout = 2 });
            var controller = new MigrationController(SupportedVersion.None, settings, new SccmConnection(), CancellationToken.None);

            var error = await Assert.ThrowsAsync<SqlException>(() => controller.PerformMigrationAsync("user@contoso.com", "CONTOSO\\user"));
            Assert.NotEmpty(error.Message);
        }
    }
}
