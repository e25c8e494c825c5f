/*
 * Configures Entity Framework migrations for SharedStorageContext34087 so the schema changes only
 * through explicit migration classes in DatabaseSchema\\Migrations.
 */
using System.Data.Entity;
using System.Data.Entity.Migrations;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
    public sealed class SharedStorage34087DbConfiguration :
        DbMigrationsConfiguration<SharedStorageContext34087>
    {
        public SharedStorage34087DbConfiguration()
        {
            AutomaticMigrationsEnabled = false;
            MigrationsDirectory = "DatabaseSchema\\Migrations";
            // Marks this context's rows in the migrations history table.
            ContextKey = "SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.SharedStorageContext34087";
        }
    }
}
