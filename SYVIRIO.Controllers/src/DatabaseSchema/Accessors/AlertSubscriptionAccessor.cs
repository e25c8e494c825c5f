/*
 * Maps one alert subscription row: which subscriber holds which alert, and when that alert last
 * fired. The subscriber name goes into InstanceName, which forms a two-part key together with Id.
 * A subscriber can therefore hold many alerts, but each alert only once. Each constructor calls
 * UpdateCommonMetaData as its last step, after the data fields are set.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices;
using MELRERO.Core;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    /// <summary>
    /// Represents the accessor for alert subscription information in memory
    /// </summary>
    public sealed class AlertSubscriptionAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// Primary Constructor
        /// </summary>
        /// <param name="alertId">Alert ID</param>
        /// <param name="triggeredAt">Timestamp indicating when it was triggered or null if no alert yet triggered</param>
        /// <param name="subscriber">subscriber</param>
        public AlertSubscriptionAccessor(AlertId alertId, DateTime? triggeredAt, string subscriber)
        {
            InstanceName = subscriber;
            Id = alertId;
            TriggeredAt = triggeredAt;
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Leaves Id, TriggeredAt and InstanceName at their defaults; only the metadata call runs.
        /// </summary>
        public AlertSubscriptionAccessor()
        {
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Column order 1 places Id second in the composite key, after InstanceName at order 0.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public AlertId Id { get; set; }
        [Column(Order = 2)]
        public DateTime? TriggeredAt { get; set; }

        #region Common metadata component

        /// <summary>
        /// Holds the subscriber name, limited to 256 characters, and is the first part of the key.
        /// </summary>
        [Key]
        [MaxLength(256)]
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
        #endregion
    }
}
