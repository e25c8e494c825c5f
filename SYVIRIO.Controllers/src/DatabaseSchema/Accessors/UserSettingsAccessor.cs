/*
 * Stores per-user settings as a setting name, a user principal name and a text value. The setting
 * name and the user together form the key. The same setting can therefore hold a different value
 * for each user, and each user has at most one row per setting. The constants list the known
 * setting names. The three-argument constructor copies the name, the value and the user, then
 * calls UpdateCommonMetaData.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    /// <summary>
    /// Represents the accessor for user settings in memory
    /// </summary>
    public sealed class UserSettingsAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// Known setting names, passed as the setting argument and stored in InstanceName; each
        /// fits within the 64-character limit on that key.
        /// </summary>
        public const string ApplicationSourceFolder = "ApplicationSourceFolder";
        public const string CopyAllDownloadsToLocalSource = "CopyAllDownloadsToLocalSource";
        public const string LanguageOptionForDisplay = "LanguageOptionForDisplay";
        public const string LatestUpdateVersionSuppressed = "LatestUpdateVersionSuppressed";
        public const string LocalSourceFolder = "LocalSourceFolder";
        public const string SuppressedEndOfLifeMessageIds = "SuppressedEndOfLifeMessageIds";
        public const string UseLocalSourceFolder = "UseLocalSourceFolder";

        public const string UserSpecifiedLanguages = "UserSpecifiedLanguages";
        public const string ValidAgeOfRecommendedProductsFilter = "ValidAgeOfRecommendedProductsFilter";

        /// <summary>
        /// Constructor to store data into User settings table.
        /// </summary>
        /// <param name="setting">Setting name</param>
        /// <param name="value">Setting value</param>
        /// <param name="userPrincipalName">the principal name of the user we are dealing with</param>
        public UserSettingsAccessor(string setting, string value, string userPrincipalName)
        {
            // No argument is checked here, so Value, InstanceName and User can all be null.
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
        /// Column order 1 places User after the setting name, which has order 0 in the composite
        /// key; principal names are limited to 256 characters.
        /// </summary>
        [Key]
        [MaxLength(256)]
        [Column(Order = 1)]
        public string User { get; set; }
        /// <summary>
        /// Values are stored as text up to 256 characters, so callers convert other types to and
        /// from strings.
        /// </summary>
        [MaxLength(256)]
        [Column(Order = 2)]
        public string Value { get; set; }

        #region Common metadata component

        [Key]
        [Column(Order = 0)]
        [MaxLength(64)]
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
