/*
 * Stores an integer version number under a setting name, with one row per name because
 * InstanceName is the only key. The two-argument constructor sets both fields and calls
 * UpdateCommonMetaData. The parameterless constructor leaves Version at 0 and InstanceName null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    /// <summary>
    /// Accessor for a version number.
    /// </summary>
    public sealed class VersionAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// Primary Constructor
        /// </summary>
        /// <param name="setting">setting name</param>
        /// <param name="version">version number</param>
        public VersionAccessor(string setting, int version)
        {
            Version = version;
            InstanceName = setting;
            this.UpdateCommonMetaData();
        }

        public VersionAccessor()
        {
            this.UpdateCommonMetaData();
        }
        
        /// <summary>
        /// Kept as an int, unlike the text Value columns of the settings accessors.
        /// </summary>
        [Column(Order = 1)] 
        public int Version { get; set; }

        #region Common metadata component

        /// <summary>
        /// Version setting names are limited to 32 characters, shorter than the 64 used by the
        /// other setting keys.
        /// </summary>
        [Key]
        [MaxLength(32)]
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
        #endregion
    }
}
