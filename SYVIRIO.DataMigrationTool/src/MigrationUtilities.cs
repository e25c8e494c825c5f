/*
 * Static helpers for the data migration. They cover the fixed accessor version list, alert
 * creation, account name formatting, user settings file and profile folder paths, lookups against
 * the shared storage database, legacy task naming and smart filter comparison. The two database
 * helpers open their own SharedStorageContext from a connection string. They log any exception and
 * return false or an empty list, so a failed connection looks the same as having no data.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using MELRERO.Core.Win32;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build1488;
using static SYVIRIO.Controllers.DatabaseSchema.Accessors.AccessorUtilities;
using static SYVIRIO.DataMigrationTool.HistoricVersions.Build1488.UserSettingsRepository;

namespace SYVIRIO.DataMigrationTool
{
    internal static class MigrationUtilities
    {
        /// <summary>
        /// Each accessor name is paired with a fixed version number, and the array is returned as a
        /// read-only list.
        /// </summary>
        internal static IReadOnlyList<VersionAccessor> BuildVersions()
        {
            var accessors = new[]
            {
                new VersionAccessor("AlertEventAccessor", 2),
                new VersionAccessor("AlertsAccessor", 1),
                new VersionAccessor("ApplicationAccessor", 2),
                new VersionAccessor("AlertSubscriptionAccessor", 1),
                new VersionAccessor("OperationStateAccessor", 1),
                new VersionAccessor("ApplicationSettingsAccessor", 1),
                new VersionAccessor("IntuneApplicationAccessor", 1),
                new VersionAccessor("ScheduledTaskAccessor", 2),
                new VersionAccessor("SmartFilterGroupAccessor", 2),
                new VersionAccessor("TemplateAssociationAccessor", 1),
                new VersionAccessor("UpdateGroupStateAccessor", 1),
                new VersionAccessor("UpdateTemplateAccessor", 1),
                new VersionAccessor("UserSettingsAccessor", 1),
                new VersionAccessor("VersionAccessor", 1),
            };
            return accessors;
        }

        /// <summary>
        /// Builds its own SccmConnection rather than taking one, and calls Create before reading
        /// Alerts; the caller gets an array copy of the list.
        /// </summary>
        internal static Alert[] CreateAlerts()
        {
            var alertsController = new AlertsController(new SccmConnection());
            alertsController.Create();
            return alertsController.Alerts.ToArray();
        }

        internal static string FormatAccountName(string accountName)
        {
            return WindowsAccount.Parse(accountName).FormatAccountName();
        }

        /// <summary>
        /// Gives the profile folder from GetFolder plus the settings file name, for example
        /// "&lt;profile&gt;\&lt;company folder&gt;\&lt;product folder&gt;\&lt;product
        /// folder&gt;.config".
        /// </summary>
        internal static string GetFilePath(string onBehalfOfSid)
        {
            return Path.Combine(GetFolder(onBehalfOfSid), _userSettingsFile);
        }

        /// <summary>
        /// With no user name, the current user's settings path and folder are returned. Otherwise
        /// the name is translated to a SID, and both paths are built for that account's profile.
        /// Translate throws IdentityNotMappedException when the name cannot be mapped.
        /// </summary>
        internal static (string ConfigPath, string StoragePath) GetConfigAndStoragePaths(string upnUsername)
        {
            string configFilePath;
            string storageFolder;
            if (string.IsNullOrEmpty(upnUsername))
            {
                configFilePath = UserSettingsPath;
                storageFolder = GetFolder(null);
            }
            else
            {
                var userSid = (SecurityIdentifier)new NTAccount(upnUsername).Translate((typeof(SecurityIdentifier)));
                configFilePath = UserSettingsRepository.GetFilePath(userSid.ToString());
                storageFolder = GetFolder(userSid.ToString());
            }
            return (configFilePath, storageFolder);
        }

        /// <summary>
        /// A null or empty SID selects the current user's profile; any other SID is resolved
        /// through AccountSetup.
        /// </summary>
        internal static string GetFolder(string onBehalfOfSid)
        {
            var profileFolder = string.IsNullOrEmpty(onBehalfOfSid)
              ? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)
              : AccountSetup.GetProfileFolder(onBehalfOfSid);
            return Path.Combine(profileFolder, Branded.CompanyFolderName, Branded.ProductFolderName);
        }

        /// <summary>
        /// Any stored setting whose User equals the given name counts as migrated; the comparison
        /// is done by the database query.
        /// </summary>
        internal static bool HasUserMigratedSettings(string username, string connectionString)
        {
            try
            {
                using (var context = new SharedStorageContext(connectionString))
                {
                    return context.UserSettings.Any(setting => setting.User == username);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLog(ex.Message);
            }
            return false;
        }
        
		/// <summary>
		/// Each stored group is deserialized in turn. If any row fails, the whole result is
		/// dropped, the error is logged, and an empty array is returned.
		/// </summary>
		internal static IReadOnlyList<SmartFilterGroup> LoadMigratedSmartFilters(string connectionString)
        {
            try
            {
                using (var context = new SharedStorageContext(connectionString))
                {
                    DbSet<SmartFilterGroupAccessor> smartFilterGroups = context.SmartFilters;

                    var result = new List<SmartFilterGroup>();
                    foreach (SmartFilterGroupAccessor filterGroup in smartFilterGroups)
                    {
                        var smartFilterGroup = filterGroup.SmartFilterGroupSerialized.Deserialize<SmartFilterGroup>();
                        result.Add(smartFilterGroup);
                    }

                    return result;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLog(ex.Message);
            }
            return Array.Empty<SmartFilterGroup>();
        }

        /// <summary>
        /// Gives "L" followed by 17 digits of the current UTC time, from year to milliseconds; two
        /// calls in the same millisecond return the same name.
        /// </summary>
        internal static string NewLegacyTaskName()
        {
            var now = DateTime.UtcNow;
            return $"L{now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture)}";
        }

        /// <summary>
        /// Match type, usage and rule count must all agree. Then the rules are compared pair by
        /// pair at the same index with Equals, so the same rules in another order are not
        /// equivalent.
        /// </summary>
        internal static bool SmartFiltersEquivalent(SmartFilterGroup one, SmartFilterGroup two)
        {
            if (one.MatchType != two.MatchType ||
                one.Usage != two.Usage ||
                one.Rules.Count != two.Rules.Count)
            {
                return false;
            }

            var foundDifferentRule = one.Rules
                .Where((t, index) => !t.Equals(two.Rules[index]))
                .Any();
            return !foundDifferentRule;
        }

        /// <summary>
        /// The file name is the product folder name with ".config" added.
        /// </summary>
        private static readonly string _userSettingsFile = $"{Branded.ProductFolderName}.config";
    }
}
