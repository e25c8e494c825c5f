/*
 * EF6 context for the database after conversion. It matches StorageContext34219 set for set,
 * except that alert events, applications, scheduled tasks and smart filters map to the v2 accessor
 * types that the converters produce.
 */
using System.Data.Entity;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Contexts
{
   public class StorageContextNext : SharedStorageContext
   {
      public StorageContextNext(string connectionString) : base(connectionString)
      {
         // This uses the same null initializer as the older context, so EF neither creates nor
         // checks the schema on first use.
         System.Data.Entity.Database.SetInitializer<StorageContextNext>(null);
      }

      /// <summary>
      /// The v2 types are fully qualified because the file imports the v1 namespace, which holds
      /// classes with the same names.
      /// </summary>
      public DbSet<Accessors.v2.AlertEventAccessor> AlertEvents { get; set; }
      public DbSet<AlertsAccessor> Alerts { get; set; }
      public DbSet<AlertSubscriptionAccessor> AlertSubscriptions { get; set; }
      public DbSet<Accessors.v2.ApplicationAccessor> Applications { get; set; }
      public DbSet<ApplicationSettingsAccessor> ApplicationSettings { get; set; }
      public DbSet<UpdateTemplateAccessor> CustomTemplates { get; set; }
      public DbSet<IntuneApplicationAccessor> IntuneApplications { get; set; }
      public DbSet<OperationStateAccessor> OperationStates { get; set; }
      public DbSet<Accessors.v2.ScheduledTaskAccessor> ScheduledTasks { get; set; }
      public DbSet<Accessors.v2.SmartFilterGroupAccessor> SmartFilters { get; set; }
      public DbSet<TemplateAssociationAccessor> TemplateAssociations { get; set; }
      public DbSet<UpdateGroupStateAccessor> UpdateGroupStates { get; set; }
      public DbSet<UserSettingsAccessor> UserSettings { get; set; }
      public DbSet<VersionAccessor> Versions { get; set; }
   }
}
