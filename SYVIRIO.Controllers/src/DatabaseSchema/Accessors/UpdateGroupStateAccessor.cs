/*
 * Stores the state of one update within a software update group as XML text. The update Id string
 * and the group number together form the key, so the same update can have a separate row in each
 * group. The internal constructor takes both values from an UpdateGroupState and serializes that
 * object. The public constructor takes them as given. Both then call UpdateCommonMetaData.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    public sealed class UpdateGroupStateAccessor : ISharedStorageAccessor
    {
        internal UpdateGroupStateAccessor()
        {
            this.UpdateCommonMetaData();
        }

        internal UpdateGroupStateAccessor(UpdateGroupState updateGroupState)
        {
            InstanceName = updateGroupState.UpdateId.ToString();
            SoftwareUpdateGroup = updateGroupState.GroupId;
            UpdateGroupStateSerialized = AccessorUtilities.Serialize(updateGroupState);
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Primary constructor for use in reading from persistent storage
        /// </summary>
        public UpdateGroupStateAccessor(string updateId, uint groupId, string serialized)
        {
            Argument.NotNull(updateId, nameof(updateId));
            Argument.NotNull(serialized, nameof(serialized));
            InstanceName = updateId;
            // The uint groupId is widened into a long column, and every uint value up to
            // 4294967295 fits without loss.
            SoftwareUpdateGroup = groupId;
            UpdateGroupStateSerialized = serialized;
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// This is the second part of the composite key; Column order 6 places it after
        /// InstanceName, which has order 0.
        /// </summary>
        [Key]
        [Column(Order = 6)]
        public long SoftwareUpdateGroup { get; set; }

        /// <summary>
        /// The serialized XML is limited to 1024 characters.
        /// </summary>
        [MaxLength(1024)]
        [Column(Order = 1)]
        public string UpdateGroupStateSerialized { get; set; }

        [Key]
        [MaxLength(36)]
        [Column(Order = 0)]
        public string InstanceName { get; set; }

        [Column(Order = 2)]
        public DateTime LastModifiedAt { get; set; }
        [MaxLength(256)]
        [Column(Order = 3)]
        public string LastModifiedByMachine { get; set; }

        [MaxLength(256)]
        [Column(Order = 4)]
        public string LastModifiedByUser { get; set; }
        [Column(Order = 5)]
        public Guid Revision { get; set; }
    }
}
