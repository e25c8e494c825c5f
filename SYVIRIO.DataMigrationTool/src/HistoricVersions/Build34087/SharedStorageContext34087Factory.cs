/*
 * Lets Entity Framework tooling, such as migration commands, create a SharedStorageContext34087
 * using the connection string read from the application configuration file.
 */
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using System.Data.Entity.Infrastructure;
using System.Diagnostics.CodeAnalysis;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public sealed class SharedStorageContext34087Factory :
        IDbContextFactory<SharedStorageContext34087>
    {
        public SharedStorageContext34087 Create()
        {
            // Each call reads the configuration file afresh and returns a new context.
            var configFileConnStr = DatabaseConnectionSettingsFactory.CreateFromConfigFile().ConnectionString;
            return new SharedStorageContext34087(configFileConnStr);
        }
    }
}
