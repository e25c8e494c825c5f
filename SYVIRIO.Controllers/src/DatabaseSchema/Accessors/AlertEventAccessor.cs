/*
 * Maps one alert event to a row in shared storage, keyed by the event's Guid string together with
 * its alert id. The event details are held as a single serialized string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    public sealed class AlertEventAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// Leaves every mapped property at its default before the common metadata call.
        /// </summary>
        internal AlertEventAccessor()
        {
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// The event Guid is stored as text, and its default ToString form is 36 characters, which
        /// matches the MaxLength on InstanceName. Details are serialized here, so the property
        /// holds text rather than the details object.
        /// </summary>
        public AlertEventAccessor(Guid eventId, AlertId alertId, DateTime? triggeredAt, DateTime? notifiedAt, AlertEventDetails details)
        {
            InstanceName = eventId.ToString();
            Id = alertId;
            TriggeredAt = triggeredAt;
            NotifiedAt = notifiedAt;
            Details = AccessorUtilities.Serialize<AlertEventDetails>(details);
            this.UpdateCommonMetaData();
        }

        [Column(Order = 8)]
        public string Details { get; set; }

        [Key, Column(Order = 1)]
        public AlertId Id { get; set; }

        [Column(Order = 2)]
        public DateTime? TriggeredAt { get; set; }

        [Column(Order = 3)]
        public DateTime? NotifiedAt { get; set; }

        [Key, Column(Order = 0), MaxLength(36)]
        public string InstanceName { get; set; }

        [Column(Order = 4)]
        public DateTime LastModifiedAt { get; set; }

        [Column(Order = 5), MaxLength(256)]
        public string LastModifiedByMachine { get; set; }

        [Column(Order = 6), MaxLength(256)]
        public string LastModifiedByUser { get; set; }

        [Column(Order = 7)]
        public Guid Revision { get; set; }
    }
}
