/*
 * Finds when the updater was installed from one of two sources: the creation time of an
 * install-info file, or the InstallDate of the updater's entry under the machine's Uninstall
 * registry key. Both methods log any exception and return null rather than throwing. Neither calls
 * the other, so callers choose or combine the sources.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using NLog;
using RegistryKeyPermissionCheck = Microsoft.Win32.RegistryKeyPermissionCheck;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    public static class InstallDateUtils
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// A null filepath falls back to ProductInfo.FullInstallInfoPath for both the existence
        /// check and the read. The file's CreationTime is returned in local time.
        /// </summary>
        public static DateTime? GetInstallDateFromFile(string filepath)
        {
            try
            {
                if (!File.Exists(filepath ?? ProductInfo.FullInstallInfoPath))
                {
                    return null;
                }

                var file = new FileInfo(filepath ?? ProductInfo.FullInstallInfoPath);
                return file.CreationTime;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        /// Finds the first Uninstall entry whose DisplayName matches "Dalrotia Software Updater" and
        /// parses its InstallDate as yyyyMMdd. Any parse failure gives null through the catch.
        /// </summary>
        public static DateTime? GetInstallDateFromRegistry()
        {
            DateTime? installDate = null;

            try
            {
                // RegistryView.Default follows the process bitness, so a 32-bit process sees the
                // WOW6432Node Uninstall entries. ReadSubTree with ExecuteKey opens the key
                // read-only.
                using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default).
                                                          OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
                                                                     RegistryKeyPermissionCheck.ReadSubTree,
                                                                     RegistryRights.ExecuteKey))
                {
                    if (localKey == null)
                        return null;

                    foreach (var subKeyName in localKey.GetSubKeyNames())
                    {
                        using (var subkey = localKey.OpenSubKey(subKeyName))
                        {
                            if (subkey == null)
                                continue;

                            var displayName = subkey.GetValue("DisplayName");
                            // The pattern is unanchored and case-sensitive, and \s matches any
                            // whitespace. A DisplayName that merely contains the three words
                            // therefore also matches.
                            if (displayName == null || !Regex.IsMatch(displayName.ToString(), @"Dalrotia\sSoftware\sUpdater"))
                                continue;

                            var installDateValue = subkey.GetValue("InstallDate");

                            if (installDateValue != null)
                            {
                                var dateint = installDateValue.ToString();
                                installDate = DateTime.ParseExact(dateint, "yyyyMMdd", null);
                            }
                            // The loop ends at the first matching entry even when it has no
                            // InstallDate. Later matching entries are not consulted, and null is
                            // returned.
                            break;
                        }
                    }
                    return installDate;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }
    }
}
