/*
 * Configures Entity Framework migrations for the shared storage context. Schema changes need
 * explicit migrations, which are kept in the DatabaseSchema\Migrations folder.
 */
using System.Data.Entity.Migrations;

namespace SYVIRIO.Controllers.DatabaseSchema.Migrations
{
    public sealed class SharedStorageDbConfiguration : DbMigrationsConfiguration<SharedStorageContext>
    {
        public SharedStorageDbConfiguration()
        {
            AutomaticMigrationsEnabled = false;
            MigrationsDirectory = @"DatabaseSchema\Migrations";
        }
    }
}
