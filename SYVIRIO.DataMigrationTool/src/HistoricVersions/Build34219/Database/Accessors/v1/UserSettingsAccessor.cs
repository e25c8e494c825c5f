/*
 * Maps one row of a per-user settings table for Entity Framework, keyed by setting name plus user
 * principal name and holding a string value. Both constructors call UpdateCommonMetaData last,
 * after any key and value are set, and the base properties are overridden only to attach column
 * order and length limits. The constants are setting names that fit the 64-character InstanceName
 * key.
 */
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1
{
    [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
    public sealed class UserSettingsAccessor : SharedStorageAccessor
    {
        public const string ApplicationSourceFolder = "ApplicationSourceFolder";
        public const string CopyAllDownloadsToLocalSource = "CopyAllDownloadsToLocalSource";
        public const string LanguageOptionForDisplay = "LanguageOptionForDisplay";
        public const string LatestUpdateVersionSuppressed = "LatestUpdateVersionSuppressed";
        public const string LocalSourceFolder = "LocalSourceFolder";
        public const string SuppressedEndOfLifeMessageIds = "SuppressedEndOfLifeMessageIds";
        public const string UseLocalSourceFolder = "UseLocalSourceFolder";
        public const string UserSpecifiedLanguages = "UserSpecifiedLanguages";

        /// <summary>
        /// Because InstanceName and User form the primary key, saving two accessors with the same
        /// setting and user principal name fails as a duplicate key rather than storing two values.
        /// </summary>
        public UserSettingsAccessor(string setting, string value, string userPrincipalName)
        {
            Value = value;
            InstanceName = setting;
            User = userPrincipalName;

            this.UpdateCommonMetaData();
        }

        public UserSettingsAccessor()
        {
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// EF6 needs a Column Order on each part of a composite key; here InstanceName (0) comes
        /// first, then User (1).
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [MaxLength(256)]
        public string User { get; set; }

        [Column(Order = 2)]
        [MaxLength(256)]
        public string Value { get; set; }

        /// <inheritdoc />
        [Key]
        [MaxLength(64)]
        [Column(Order = 0)]
        public override string InstanceName { get; set; }

        /// <inheritdoc />
        [Column(Order = 3)]
        public override DateTime LastModifiedAt { get; set; }

        /// <inheritdoc />
        [Column(Order = 4)]
        [MaxLength(256)]
        public override string LastModifiedByMachine { get; set; }

        /// <inheritdoc />
        [Column(Order = 5)]
        [MaxLength(256)]
        public override string LastModifiedByUser { get; set; }

        /// <inheritdoc />
        [Column(Order = 6)]
        public override Guid Revision { get; set; }
    }
}
