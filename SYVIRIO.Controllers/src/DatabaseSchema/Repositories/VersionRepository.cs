/*
 * Exposes stored table versions as VersionAccessor rows by returning everything GetAllAsync
 * yields, with no filter, transaction or exception wrapping.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    public sealed class VersionRepository : RepositoryBase<VersionAccessor>
    {
        public Task<IReadOnlyList<VersionAccessor>> LoadTableVersionsAsync(CancellationToken cancellationToken)
        {
            return GetAllAsync(cancellationToken);
        }

        protected override int Version => 1;
    }
}
