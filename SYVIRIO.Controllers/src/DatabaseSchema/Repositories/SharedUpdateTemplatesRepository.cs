/*
 * Keeps custom update templates: it adds or updates one from an UpdateTemplate, deletes one by its
 * Id, and loads all of them. Writes run inside a transaction on Context and await
 * CommitChangesAsync. The transaction commits only after that call succeeds, and EntityException
 * becomes DatabaseFrameworkException.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    internal sealed class SharedUpdateTemplatesRepository : RepositoryBase<UpdateTemplateAccessor>
    {
        internal async Task AddOrUpdateCustomTemplateAsync(UpdateTemplate.UpdateTemplate template, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // The domain template is wrapped in an UpdateTemplateAccessor, so the base
                    // class only deals with accessor rows.
                    AddOrUpdate(new UpdateTemplateAccessor(template));
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        internal async Task DeleteTemplateAsync(Guid templateId, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // Matches on Id; a templateId with no row deletes nothing and the transaction
                    // still commits.
                    DeleteWhere(entity => entity.Id.Equals(templateId));

                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        internal Task<IReadOnlyList<UpdateTemplateAccessor>> LoadCustomTemplatesAsync(CancellationToken cancellationToken)
        {
            return GetAllAsync(cancellationToken);
        }

        protected override int Version => 1;
    }
}
