/*
 * Common EF6 DbContext base; it passes its string to the DbContext constructor, which accepts
 * either a connection name or a full connection string.
 */
using System.Data.Entity;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Contexts
{
   public abstract class SharedStorageContext : DbContext
   {
      protected SharedStorageContext(string connectionString) : base(connectionString)
      {
      }
   }
}
