/*
 * EF6 context for the database before conversion, in which every table set uses the v1 accessor
 * types. StorageContextNext lists the same fourteen sets but uses v2 types for the four tables
 * that AllConverters handles.
 */
using System.Data.Entity;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Contexts
{
   public sealed class StorageContext34219 : SharedStorageContext
   {
      public StorageContext34219(string connectionString) : base(connectionString)
      {
         // A null initializer turns off EF's database creation and schema checks for this context
         // type, so opening the context does not try to create or migrate the database. The
         // setting is static per type, so repeating it for each instance does no harm.
         System.Data.Entity.Database.SetInitializer<StorageContext34219>(null);
      }

      public DbSet<AlertEventAccessor> AlertEvents { get; set; }
      public DbSet<AlertsAccessor> Alerts { get; set; }
      public DbSet<AlertSubscriptionAccessor> AlertSubscriptions { get; set; }
      public DbSet<ApplicationAccessor> Applications { get; set; }
      public DbSet<ApplicationSettingsAccessor> ApplicationSettings { get; set; }
      public DbSet<UpdateTemplateAccessor> CustomTemplates { get; set; }
      public DbSet<IntuneApplicationAccessor> IntuneApplications { get; set; }
      public DbSet<OperationStateAccessor> OperationStates { get; set; }
      public DbSet<ScheduledTaskAccessor> ScheduledTasks { get; set; }
      public DbSet<SmartFilterGroupAccessor> SmartFilters { get; set; }
      public DbSet<TemplateAssociationAccessor> TemplateAssociations { get; set; }
      public DbSet<UpdateGroupStateAccessor> UpdateGroupStates { get; set; }
      public DbSet<UserSettingsAccessor> UserSettings { get; set; }
      public DbSet<VersionAccessor> Versions { get; set; }
   }
}
