/*
 * Maps six tables of the shared storage database from build 34087 onto accessor types through an
 * Entity Framework context, so their rows can be read and written. Each context opens the database
 * given by the connection string passed to its constructor.
 */
using SYVIRIO.DataMigrationTool.Alerts;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.SmartFilter;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Templates;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
    [SuppressMessage("ReSharper", "LocalizableElement")]
    public sealed class SharedStorageContext34087 : DbContext
    {
        /// <summary>
        /// SetInitializer is static for the context type, so each construction sets the same
        /// process-wide setting again rather than configuring only this instance.
        /// </summary>
        public SharedStorageContext34087(string connectionString)
            : base(connectionString)
        {
            // A null initializer keeps Entity Framework from creating or altering the existing
            // database of this build.
            System.Data.Entity.Database.SetInitializer<SharedStorageContext34087>(null);
        }

        // ReSharper disable MemberCanBePrivate.Global
        public DbSet<AlertsAccessor> Alerts { get; set; }
        /// <summary>
        /// Entity Framework assigns each of these DbSet properties when the context is constructed,
        /// one set for each accessor type.
        /// </summary>
        public DbSet<CustomTemplateAccessor> CustomTemplates { get; set; }
        public DbSet<ScheduledTaskAccessor> ScheduledTasks { get; set; }
        public DbSet<SharedSettingsAccessor> Settings { get; set; }
        public DbSet<SmartFilterGroupAccessor> SmartFilters { get; set; }
        public DbSet<TemplateAssignmentAccessor> TemplateAssignments { get; set; }
        // ReSharper restore MemberCanBePrivate.Global
    }
}
