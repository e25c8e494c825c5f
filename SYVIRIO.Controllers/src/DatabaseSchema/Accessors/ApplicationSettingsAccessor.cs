/*
 * Stores one application-wide setting as a name and a text value. The setting name is the only
 * key, so each name has at most one row, and writing the same name again targets that row. The
 * constants give the known names. The two-argument constructor copies a name and a value, then
 * runs UpdateCommonMetaData.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    /// <summary>
    /// Represents the accessor for application settings in memory.
    /// </summary>
    public sealed class ApplicationSettingsAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// Known setting names, passed as the setting argument and stored in InstanceName. The text
        /// of each constant matches its identifier, and the longest, RevisionsPeriodicJobOption,
        /// has 26 characters, well under the 64 allowed for the key.
        /// </summary>
        public const string ActivationKey = "ActivationKey";
        public const string CertWarningDays = "CertWarningDays";
        public const string IntuneApplicationId = "IntuneApplicationId";
        public const string IntuneSecret = "IntuneSecret";
        public const string IntuneTenantDomain = "IntuneTenantDomain";
        public const string IsSecureConnection = "IsSecureConnection";
        public const string NextCertWarningDate = "NextCertWarningDate";
        public const string RevisionsPeriodicJobOption = "RevisionsPeriodicJobOption";
        public const string RevisionsUIDownloadOption = "RevisionsUIDownloadOption";
        public const string RunDisconnected = "RunDisconnected";
        public const string TimestampServer = "TimestampServer";
        public const string WsusServerName = "WsusServerName";
        public const string WsusServerPort = "WsusServerPort";

        /// <summary>
        /// Constructor to store data into application settings table.
        /// </summary>
        /// <param name="setting">Setting name</param>
        /// <param name="value">Setting value</param>
        public ApplicationSettingsAccessor(string setting, string value)
        {
            // The value is kept as text of at most 256 characters, so the caller converts numbers,
            // flags and dates to and from strings.
            Value = value;
            InstanceName = setting;
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Creates a row with only the metadata set, leaving Value and InstanceName null.
        /// </summary>
        public ApplicationSettingsAccessor()
        {
            this.UpdateCommonMetaData();
        }

        [Column(Order = 1)]
        [MaxLength(256)]
        public string Value { get; set; }

        [Key]
        [MaxLength(64)]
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
