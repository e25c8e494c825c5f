/*
 * Creates a context of type T from the connection string in the configuration file, and reads that
 * file again on each Create call.
 */
using System;
using System.Data.Entity.Infrastructure;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Contexts
{
   public class SharedStorageContextFactory<T> : IDbContextFactory<T> where T : SharedStorageContext
   {
      public T Create()
      {
         DatabaseConnectionSettings connectionSettings = DatabaseConnectionSettingsFactory.CreateFromConfigFile();
         // T needs a public constructor that takes one string, as both storage contexts have;
         // otherwise Activator throws.
         return (T) Activator.CreateInstance(typeof(T), connectionSettings.ConnectionString);
      }
   }
}
