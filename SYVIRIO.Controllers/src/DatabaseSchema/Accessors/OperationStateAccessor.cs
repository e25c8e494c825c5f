/*
 * Persists one operation state per package as XML text, keyed by the package Guid. The internal
 * constructor serializes a live OperationState through AccessorUtilities.Serialize. The public
 * constructor takes XML already read from storage. Both copy the Guid into PackageId and its
 * string form into InstanceName, which together form the composite key, and then call
 * UpdateCommonMetaData.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.InteropServices;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    public sealed class OperationStateAccessor : ISharedStorageAccessor
    {
        internal OperationStateAccessor()
        {
            this.UpdateCommonMetaData();
        }

        internal OperationStateAccessor(OperationState operationState)
        {
            // Guid.ToString() gives the 36-character form, 32 hex digits plus 4 hyphens, which
            // exactly fits the MaxLength(36) on InstanceName.
            InstanceName = operationState.PackageId.ToString();
            PackageId = operationState.PackageId;
            OperationStateSerialized = AccessorUtilities.Serialize(operationState);
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Primary constructor for use in reading from persistent storage
        /// </summary>
        public OperationStateAccessor(Guid packageId, string serialized)
        {
            // Only serialized is checked, since a Guid parameter cannot be null.
            Argument.NotNull(serialized, nameof(serialized));
            InstanceName = packageId.ToString();
            PackageId = packageId;
            OperationStateSerialized = serialized;
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// The XML of the whole state must fit within 1024 characters.
        /// </summary>
        [MaxLength(1024)]
        [Column(Order = 2)]
        public string OperationStateSerialized { get; set; }
        [Key]
        [Column(Order = 1)]
        public Guid PackageId { get; set; }

        [Key]
        [MaxLength(36)]
        [Column(Order = 0)]
        public string InstanceName { get; set; }

        [Column(Order = 3)]
        public DateTime LastModifiedAt { get; set; }
        [MaxLength(256)]
        [Column(Order = 4)]
        public string LastModifiedByMachine { get; set; }

        [MaxLength(256)]
        [Column(Order = 5)]
        public string LastModifiedByUser { get; set; }
        [Column(Order = 6)]
        public Guid Revision { get; set; }
    }
}
