/*
 * Maps an alert's state to one row in shared storage. A row can be built from an Alert, from
 * explicit values, or as a default that is enabled, inactive and never triggered. The backing
 * fields mirror the public properties one to one. The key column InstanceName is computed from Id
 * rather than stored on its own, so the two cannot diverge. Each constructor assigns its fields
 * first and calls UpdateCommonMetaData last. LastSentTime lives only in memory and is never
 * persisted.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using MELRERO.Core;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    public sealed class AlertsAccessor : ISharedStorageAccessor
    {
        private AlertId _id;

        private bool _isActive;

        private bool _isEnabled;

        private DateTime _lastModifiedAt;

        private string _lastModifiedByMachine;

        private string _lastModifiedByUser;

        private Guid _revision;

        private AlertSeverity _severity;

        private DateTime _triggeredAt;

        private string _triggeredByMachine;

        private string _triggeredByUser;

        /// <summary>
        /// Enabled but inactive, with no triggering machine or user.
        /// </summary>
        public AlertsAccessor()
        {
            _isEnabled = true;
            _isActive = false;
            _triggeredByMachine = null;
            _triggeredByUser = null;
            // DateTime.MinValue is outside the range of a SQL Server datetime, which starts in
            // 1753. SqlDateTime.MinValue gives the earliest value that column can store.
            _triggeredAt = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            this.UpdateCommonMetaData();
        }

        public AlertsAccessor(Alert alert)
        {
            // The argument is checked before any of its members are read.
            Argument.NotNull<Alert>(alert, "alert");
            _isEnabled = alert.IsEnabled;
            _isActive = alert.IsActive;
            _triggeredByMachine = alert.TriggeredByMachine;
            _triggeredByUser = alert.TriggeredByUser;
            _triggeredAt = alert.TriggeredAt;
            _id = alert.Id;
            _severity = alert.Severity;
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Takes every stored value directly, without the argument check that the Alert-based
        /// constructor applies.
        /// </summary>
        public AlertsAccessor(bool isEnabled, bool isActive, string triggeredByMachine, string triggeredByUser, DateTime triggeredAt, AlertId id, AlertSeverity severity)
        {
            _isEnabled = isEnabled;
            _isActive = isActive;
            _triggeredByMachine = triggeredByMachine;
            _triggeredByUser = triggeredByUser;
            _triggeredAt = triggeredAt;
            _id = id;
            _severity = severity;
            this.UpdateCommonMetaData();
        }

        [Column(Order = 1)]
        public AlertId Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [Column(Order = 2)]
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
            }
        }

        [Column(Order = 3)]
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
            }
        }

        /// <summary>
        /// NotMapped keeps this value out of the table, so it is lost whenever the row is reloaded.
        /// </summary>
        [NotMapped]
        public DateTime LastSentTime { get; set; }

        [Column(Order = 4)]
        public AlertSeverity Severity
        {
            get
            {
                return _severity;
            }
            set
            {
                _severity = value;
            }
        }

        /// <summary>
        /// Without a Column attribute this is still mapped by convention, but it has no explicit
        /// position in the column order.
        /// </summary>
        public DateTime TriggeredAt
        {
            get
            {
                return _triggeredAt;
            }
            set
            {
                _triggeredAt = value;
            }
        }

        [Column(Order = 5), MaxLength(256)]
        public string TriggeredByMachine
        {
            get
            {
                return _triggeredByMachine;
            }
            set
            {
                _triggeredByMachine = value;
            }
        }

        [Column(Order = 6), MaxLength(256)]
        public string TriggeredByUser
        {
            get
            {
                return _triggeredByUser;
            }
            set
            {
                _triggeredByUser = value;
            }
        }

        /// <summary>
        /// This is the only key column. Id itself is not part of the key here, unlike in the event
        /// accessor.
        /// </summary>
        [Key, Column(Order = 0), MaxLength(64)]
        public string InstanceName
        {
            get
            {
                return _id.ToString();
            }
            // The setter discards its value, so a value supplied on load is ignored. The key
            // always reflects the current Id, including after Id is reassigned.
            set
            {
            }
        }

        [Column(Order = 7)]
        public DateTime LastModifiedAt
        {
            get
            {
                return _lastModifiedAt;
            }
            set
            {
                _lastModifiedAt = value;
            }
        }

        [Column(Order = 8), MaxLength(256)]
        public string LastModifiedByMachine
        {
            get
            {
                return _lastModifiedByMachine;
            }
            set
            {
                _lastModifiedByMachine = value;
            }
        }

        [Column(Order = 9), MaxLength(256)]
        public string LastModifiedByUser
        {
            get
            {
                return _lastModifiedByUser;
            }
            set
            {
                _lastModifiedByUser = value;
            }
        }

        [Column(Order = 10)]
        public Guid Revision
        {
            get
            {
                return _revision;
            }
            set
            {
                _revision = value;
            }
        }
    }
}
