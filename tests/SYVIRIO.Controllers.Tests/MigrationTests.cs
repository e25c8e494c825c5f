/*
 * Builds a shared settings database from the Entity Framework migrations on a newly named catalog,
 * then checks that the smart filter repository stores and reads through it. The connection
 * settings file points at that catalog during the test. Afterwards the file is restored, or
 * removed if it did not exist, and the database is dropped. The steps run in order: migrate, see
 * validation report missing table versions and the repository refuse, seed the versions, then save
 * a filter and load it with a second controller.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Migrations;
using SYVIRIO.Controllers.SmartFilter;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    /// <summary>
    /// The shared settings database on the SQL Server stand-in that the test's app.config registers, as the programs'
    /// app.config do.
    /// </summary>
    public class MigrationTests
    {
        [Fact]
        public async Task ADatabaseMadeByTheMigrationsKeepsWhatTheRepositoriesSave()
        {
            DatabaseConnectionSettings settings = DatabaseConnectionSettingsFactory.CreateFromConfigFile();
            // A null backup records that no settings file existed, so finally deletes the file
            // instead of rewriting it.
            string backup = File.Exists(settings.FilePath) ? File.ReadAllText(settings.FilePath) : null;
            // A GUID in the catalog name makes each run a new database, which the Exists assert
            // below confirms before migrating.
            string connectionString = new SqlConnectionStringBuilder { DataSource = "localhost", InitialCatalog = "Shared" + Guid.NewGuid().ToString("N"), IntegratedSecurity = true }.ConnectionString;
            try
            {
                // Committing writes the new connection into the settings file that finally puts
                // back.
                settings.SetConnectionStringSettings(new SqlConnectionStringBuilder(connectionString));
                settings.CommitConnectionStringSettings();

                var migrator = new DbMigrator(new SharedStorageDbConfiguration());
                Assert.False(Database.Exists(connectionString));
                migrator.Update();
                // The applied list is reversed to match the local order; equality means every
                // local migration was applied to the new database.
                Assert.Equal(migrator.GetLocalMigrations(), migrator.GetDatabaseMigrations().Reverse());

                // Made, but without the tables' versions: the repositories refuse it.
                Assert.Equal(DatabaseState.NoVersions, DatabaseValidation.IsDatabaseUpToDate(connectionString, false));
                await Assert.ThrowsAsync<VersionNotFoundException>(() => new SmartFiltersController(GroupTypes.Package).LoadFiltersAsync(CancellationToken.None));
                using (var context = new SharedStorageContext(connectionString))
                {
                    // One VersionAccessor is added for each entry of TableVersions.Versions, keyed
                    // and valued as there, which turns the validation result from NoVersions to
                    // Valid.
                    context.Versions.AddRange(TableVersions.Versions.Select(version => new VersionAccessor(version.Key, version.Value)));
                    context.SaveChanges();
                }

                Assert.Equal(DatabaseState.Valid, DatabaseValidation.IsDatabaseUpToDate(connectionString, false));

                var filter = new SmartFilterGroup(GroupTypes.Package, "Acme", MatchStyle.All);
                filter.AddRule(new SmartFilterRule("VendorName", SearchOperator.Is, "Acme"));
                await new SmartFiltersController(GroupTypes.Package).SaveFilterAsync(filter, CancellationToken.None);

                // A separate controller loads from the database, so the filter must have been
                // stored and not just kept in the saving instance.
                var reader = new SmartFiltersController(GroupTypes.Package);
                await reader.LoadFiltersAsync(CancellationToken.None);
                SmartFilterGroup stored = reader.FindFilterByName("Acme");
                // Single also fails unless exactly one rule came back.
                Assert.Equal("VendorName", stored.Rules.Single().Field);
            }
            finally
            {
                // The database is dropped even when an assert fails, but only if it was created.
                if (Database.Exists(connectionString))
                    Database.Delete(connectionString);
                if (backup == null)
                    File.Delete(settings.FilePath);
                else
                    File.WriteAllText(settings.FilePath, backup);
            }
        }
    }
}
