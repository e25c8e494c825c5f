/*
 * Reads and writes the settings of one user, whose principal name is fixed at construction.
 * LoadAsync filters rows on that user and turns them into a name-to-value dictionary. SaveAsync
 * stages the given accessors in one transaction, awaits CommitChangesAsync and commits, rethrowing
 * EntityException as DatabaseFrameworkException.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    internal sealed class UserSettingsRepository : RepositoryBase<UserSettingsAccessor>
    {
        private readonly string _userPrincipalName;

        internal UserSettingsRepository(string userPrincipalName)
        {
            // Checked with Argument.NotNullOrEmpty before it is stored, since every load filters
            // on this value.
            Argument.NotNullOrEmpty(userPrincipalName, nameof(userPrincipalName));

            _userPrincipalName = userPrincipalName;
        }

        protected override int Version => 1;

        internal async Task<IReadOnlyDictionary<string, string>> LoadAsync(CancellationToken cancellationToken)
        {
            // ToDictionary throws ArgumentException if two of this user's rows share an
            // InstanceName, and no matching rows give an empty dictionary.
            return (await GetWhereAsync(setting => string.Equals(setting.User, _userPrincipalName), cancellationToken).ConfigureAwait(false))
                .ToDictionary(setting => setting.InstanceName, setting => setting.Value);
        }

        internal async Task SaveAsync(IReadOnlyCollection<UserSettingsAccessor> settings, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    AddOrUpdate(settings.ToArray());
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }
    }
}
