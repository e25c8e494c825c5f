/*
 * Fields every stored record carries: when, from which machine and by which user it was last
 * changed, plus its instance name and revision Guid.
 */
using System;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    public interface ISharedStorageAccessor
    {
        DateTime LastModifiedAt { get; set; }

        string LastModifiedByMachine { get; set; }

        string LastModifiedByUser { get; set; }

        string InstanceName { get; set; }

        Guid Revision { get; set; }
    }
}
