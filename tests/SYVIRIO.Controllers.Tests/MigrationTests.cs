using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Migrations;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    public class MigrationTests
    {
        private sealed class SqlServer2008Token : IManifestTokenResolver
        {
            public string ResolveManifestToken(DbConnection connection) => "2008";
        }

        /// <summary>
        /// Runs as the test assembly loads, before any test uses the Entity Framework.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void GiveTheProviderVersion()
        {
            // No SQL Server here: the provider's version is given instead of asked of the server.
            DbConfiguration.Loaded += (sender, e) => e.ReplaceService<IManifestTokenResolver>((service, key) => new SqlServer2008Token());
        }

        [Fact]
        public void AllMigrationsScriptUpToTheCurrentModel()
        {
            DatabaseConnectionSettings settings = DatabaseConnectionSettingsFactory.CreateFromConfigFile();
            string backup = File.Exists(settings.FilePath) ? File.ReadAllText(settings.FilePath) : null;
            try
            {
                settings.SetConnectionStringSettings(new SqlConnectionStringBuilder { DataSource = "nowhere", InitialCatalog = "Shared", IntegratedSecurity = true });
                settings.CommitConnectionStringSettings();

                var migrator = new DbMigrator(new SharedStorageDbConfiguration());
                Assert.Equal(21, migrator.GetLocalMigrations().Count());

                // Throws if the last migration's model snapshot differs from the context's model.
                string script = new MigratorScriptingDecorator(migrator).ScriptUpdate(DbMigrator.InitialDatabase, null);

                Assert.Contains("CREATE TABLE [dbo].[SmartFilterGroupAccessors]", script);
                Assert.Contains("202009291634167_SetMaxLengthOwnerColumn", script);
            }
            finally
            {
                if (backup == null)
                    File.Delete(settings.FilePath);
                else
                    File.WriteAllText(settings.FilePath, backup);
            }
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>The compiler's marker for module initializers, which .NET Framework lacks.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
