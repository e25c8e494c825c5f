/*
 * Maps one row of a version table for Entity Framework: a setting name of up to 32 characters as
 * the sole key, paired with an integer version. Both constructors end by calling
 * UpdateCommonMetaData, and the base properties are overridden only to fix column order and
 * lengths.
 */
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1
{
    public sealed class VersionAccessor : SharedStorageAccessor
    {
        public VersionAccessor()
        {
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Since InstanceName alone is the key, each setting name maps to at most one stored
        /// version.
        /// </summary>
        public VersionAccessor(string setting, int version)
        {
            Version = version;
            InstanceName = setting;

            this.UpdateCommonMetaData();
        }

        [Column(Order = 1)]
        public int Version { get; set; }

        /// <inheritdoc />
        [Key]
        [Column(Order = 0)]
        [MaxLength(32)]
        public override string InstanceName { get; set; }

        /// <inheritdoc />
        [Column(Order = 2)]
        public override DateTime LastModifiedAt { get; set; }

        /// <inheritdoc />
        [Column(Order = 3)]
        [MaxLength(256)]
        public override string LastModifiedByMachine { get; set; }

        /// <inheritdoc />
        [Column(Order = 4)]
        [MaxLength(256)]
        public override string LastModifiedByUser { get; set; }

        /// <inheritdoc />
        [Column(Order = 5)]
        public override Guid Revision { get; set; }
    }
}
