/*
 * Reads and deletes registry values, mostly under the App Paths key, which maps executable names
 * to their install locations. GetInstalledExeLocationFromRegistry resolves the folder of one
 * executable. GetListOfRegistryAppInfo collects every App Paths entry from the 64-bit and 32-bit
 * views into RegistryAppInfo records, and GetValueFromRegistry wraps Registry.GetValue with a
 * typed cast.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Extensions;
using Microsoft.Win32;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    public static class RegistryUtils
    {
        /// <summary>
        /// Returns true when the value was deleted or was not there. Returns false for a null key
        /// or any exception, such as deleting from a key opened without write access.
        /// </summary>
        public static bool DeleteRegistryValue(RegistryKey key, string attribute)
        {
            if (key == null)
            {
                return false;
            }

            try
            {
                if (key.GetValue(attribute) != null)
                {
                    key.DeleteValue(attribute);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the folder of executableName.exe from HKLM App Paths. It first tries the
        /// subkey's default value, which holds the full file path, then its path value joined with
        /// the file name. Example: a default value of C:\Tools\foo.exe for foo gives C:\Tools.
        /// </summary>
        public static string GetInstalledExeLocationFromRegistry(string executableName)
        {
            var keyValue = string.Empty;
            RegistryKey registrySubkey = null;
            try
            {
                var localMachineSoftware = Registry.LocalMachine.OpenSubKey("Software")?.OpenSubKey("Microsoft")?.OpenSubKey("Windows")?.OpenSubKey("CurrentVersion");
                var appPathsSubKey = localMachineSoftware?.OpenSubKey("App Paths");
                if (appPathsSubKey != null)
                {
                    registrySubkey = appPathsSubKey.OpenSubKey($"{executableName}.exe");
                }
            }
            catch (Exception)
            {
            }

            if (registrySubkey != null)
            {
                // A subkey without a default value leaves keyValue null here, and this is outside
                // the try.
                keyValue = registrySubkey.GetValue(string.Empty)?.ToString();
            }

            if (string.IsNullOrEmpty(keyValue))
            {
                // Registry value names are case-insensitive, so path matches a value stored as
                // Path. That value is a folder, so the file name is appended before
                // GetDirectoryName strips it off again.
                keyValue = GetValueFromRegistry<string>($@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\App Paths\{executableName}.exe", "path", string.Empty);
                if (!keyValue.IsEmpty())
                {
                    keyValue = Path.Combine(keyValue, $"{executableName}.exe");
                }
            }
            if (!keyValue.IsEmpty())
            {
                return Path.GetDirectoryName(keyValue);
            }
            return keyValue;
        }


        public static IList<RegistryAppInfo> GetListOfRegistryAppInfo()
        {
            var list = new List<RegistryAppInfo>();
            // PROCESSOR_ARCHITEW6432 is set only in a 32-bit process on 64-bit Windows. There, the
            // first pass reads the 64-bit view and a second pass reads WOW6432Node explicitly.
            bool isWindowsx64 = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));
            GetListOfRegistryAppInfo(list, isWindowsx64);
            if (isWindowsx64)
                GetListOfRegistryAppInfo(list, false, true);
            return list;
        }



        /// <summary>
        /// The direct cast requires the stored value to already be a T, so a DWORD read as long
        /// throws InvalidCastException. Registry.GetValue gives null when the key is missing and
        /// defaultValue when only the value is missing.
        /// </summary>
        public static T GetValueFromRegistry<T>(string registryKeyPath, string value, T defaultValue = default) =>
            (T)Registry.GetValue(registryKeyPath, value, defaultValue);

        /// <summary>
        /// Adds one RegistryAppInfo for each App Paths subkey that has a default value. x64 selects
        /// the 64-bit view and is recorded on each entry, and x32Inx64Key switches to the
        /// WOW6432Node path. An exception ends the pass, keeps the entries added before it, and is
        /// written to the console rather than logged.
        /// </summary>
        private static void GetListOfRegistryAppInfo(ICollection<RegistryAppInfo> list, bool x64, bool x32Inx64Key = false)
        {
            try
            {
                var keypath = @"Software\Microsoft\Windows\CurrentVersion\App Paths";
                if (x32Inx64Key)
                    keypath = @"Software\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths";
                var baseKey = x64 ? RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64) : Registry.LocalMachine;
                var key = baseKey.OpenSubKey(keypath);
                if (key != null)
                {
                    foreach (var subkeyname in key.GetSubKeyNames())
                    {
                        var subkey = key.OpenSubKey(subkeyname);
                        if (subkey != null)
                        {
                            // These string casts throw for values that are not strings, which ends
                            // the pass through the outer catch.
                            var subkeyval = (string)subkey.GetValue(null) ?? string.Empty;
                            var subkeyvalpath = (string)subkey.GetValue("Path") ?? string.Empty;

                            if (!string.IsNullOrWhiteSpace(subkeyval))
                            {
                                if (string.IsNullOrWhiteSpace(subkeyvalpath))
                                {
                                    // Without a Path value, the folder comes from the default
                                    // value. Example: C:\Program Files\App\app.exe gives Path
                                    // c:\program files\app and Filename app.exe, all lower-cased.
                                    // Backslashes are trimmed from both ends of Path, so a Path
                                    // value of C:\App\ becomes c:\app.
                                    subkeyvalpath = Path.GetDirectoryName(subkeyval);
                                }

                                if (!string.IsNullOrWhiteSpace(subkeyvalpath))
                                {
                                    var info = new RegistryAppInfo
                                    {
                                        Path = subkeyvalpath.ToLower().Trim(new[] { '\\' }),
                                        FilePath = subkeyval.ToLower(),
                                        Filename = Path.GetFileName(subkeyval).ToLower(),
                                        X64 = x64
                                    };
                                    list.Add(info);
                                }
                            }
                            subkey.Close();
                        }
                    }
                    key.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
