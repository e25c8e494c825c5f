/*
 * Stores application-wide settings as name/value rows and returns them as a read-only dictionary
 * keyed by InstanceName. A save writes the whole given collection in one transaction and rethrows
 * EntityException as DatabaseFrameworkException.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using MELRERO.Core;
    using SYVIRIO.Controllers.DatabaseSchema.Accessors;

    public sealed class ApplicationSettingsRepository : RepositoryBase<ApplicationSettingsAccessor>
    {
        protected override int Version 
        {
            get
            { 
                return TableVersions.ApplicationSettingsAccessor; 
            }
        }

        public async Task<IReadOnlyDictionary<string, string>> LoadAsync(CancellationToken cancellationToken)
        {
            IReadOnlyList<ApplicationSettingsAccessor> settings = await GetAllAsync(cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);

            // ToDictionary throws ArgumentException if two rows share an InstanceName, and it also
            // throws on a null name. InstanceName must therefore be unique and non-null for the
            // load to succeed.
            return settings.ToDictionary(setting => setting.InstanceName, setting => setting.Value);
        }

        internal async Task SaveAsync(IReadOnlyCollection<ApplicationSettingsAccessor> applicationSettings, CancellationToken cancellationToken)
        {
            Argument.NotNull(applicationSettings, nameof(applicationSettings));
            try
            {
                using (DbContextTransaction transaction = Context.Database.BeginTransaction())
                {
                    // The collection is copied to an array for AddOrUpdate. An empty collection
                    // leaves nothing to write, and the transaction commits with no changes.
                    AddOrUpdate(applicationSettings.ToArray());
                    await CommitChangesAsync(cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
                    transaction.Commit();
                }
            }
            catch (EntityException e)
            {
                throw new DatabaseFrameworkException(e.Message, e);
            }
        }
    }
}
