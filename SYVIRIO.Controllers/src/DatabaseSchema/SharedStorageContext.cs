/*
 * Entity Framework context over the shared storage database, with one DbSet per accessor table and
 * helpers that read the stored schema version rows. Repositories and the factory build it from a
 * connection string; the factory reads that string from the configuration file.
 */
namespace SYVIRIO.Controllers.DatabaseSchema
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core;
    using System.Threading.Tasks;
    using System.Threading;
    using SYVIRIO.Controllers.DatabaseSchema.Accessors;
    using System.Linq;

    public sealed class SharedStorageContext : DbContext
    {
        public SharedStorageContext(string connectionString) : base(connectionString)
        {
            // Passing null turns off database initialization for this context type, so Entity
            // Framework never creates or alters the schema on first use. The tables must already
            // exist.
            Database.SetInitializer<SharedStorageContext>(null);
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

        /// <summary>
        /// These rows hold the stored table versions, which sit alongside the constants in
        /// TableVersions.
        /// </summary>
        public DbSet<VersionAccessor> Versions { get; set; }

        public IReadOnlyList<VersionAccessor> GetDbVersions()
        {
            try
            {
                // ToArray runs the query at once and returns a snapshot; an empty table gives an
                // empty array.
                return Versions.ToArray();
            }
            catch (EntityException e)
            {
                throw new DatabaseFrameworkException(e.Message, e);
            }
        }

        public async Task<List<VersionAccessor>> GetDbVersionsAsync(CancellationToken cancellationToken)
        {
            try
            {
                return await Versions
                    .ToListAsync(cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (EntityException e)
            {
                throw new DatabaseFrameworkException(e.Message, e);
            }
        }
    }

    /// <summary>
    /// Entity Framework design-time tools can create the context through this factory, because the
    /// context has no parameterless constructor. Each Create call reads the configuration file
    /// again.
    /// </summary>
    public sealed class SharedStorageContextFactory : System.Data.Entity.Infrastructure.IDbContextFactory<SharedStorageContext>
    {
        public SharedStorageContext Create()
        {
            DatabaseConnectionSettings settings = DatabaseConnectionSettingsFactory.CreateFromConfigFile();
            return new SharedStorageContext(settings.ConnectionString);
        }
    }
}
