/*
 * Scans the 32-bit registry view under the .NET Framework setup key in HKLM and returns the
 * highest installed version string it finds. Each subkey whose name starts with "v" is checked for
 * a Version value with Install equal to "1". When such a key has no Version of its own, its direct
 * child keys are checked instead, one level down only. Any exception ends the scan silently, and
 * whatever was collected so far is still ranked. The result is null when the NDP key is absent and
 * an empty string when nothing qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Dalrotia.SoftwareUpdater.Core
{
    public class DotNetInfo
    {
        private const string DotNetRegPath = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\";

        public static string GetHighestVersionInstalled()
        {
            // Declared outside the try so that the sort below still runs on the partial list after
            // an exception.
            List<string> versions = new List<string>();
            try
            {
                // Registry32 is passed explicitly, so the same 32-bit view is read whether the
                // process runs as 32-bit or 64-bit.
                using (RegistryKey ndpKey =
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                        .OpenSubKey(DotNetRegPath))
                {
                    if (ndpKey == null)
                    {
                        // This is the only null return; when the key exists but nothing qualifies,
                        // callers get string.Empty instead.
                        return null;
                    }
                    foreach (string versionKeyName in ndpKey.GetSubKeyNames())
                    {
                        // Non-version subkeys are skipped; the "v" test is case-sensitive.
                        if (versionKeyName.StartsWith("v"))
                        {
                            RegistryKey versionKey = ndpKey.OpenSubKey(versionKeyName);
                            if (versionKey != null)
                            {
                                // A missing Version yields string.Empty through the default
                                // argument. A non-string value makes the cast throw, and the outer
                                // catch then ends the whole scan.
                                string version = (string) versionKey.GetValue("Version", string.Empty);
                                // ToString lets a numeric Install value of 1 compare equal to the
                                // text "1".
                                string install = versionKey.GetValue("Install", string.Empty).ToString();
                                if (version != string.Empty)
                                {
                                    if (install == "1")
                                    {
                                        versions.Add(version);
                                    }
                                }
                                else
                                {
                                    // Reached only when the version key has no Version value of
                                    // its own; only its direct children are searched, not deeper
                                    // levels.
                                    foreach (string subKeyName in versionKey.GetSubKeyNames())
                                    {
                                        RegistryKey subKey = versionKey.OpenSubKey(subKeyName);
                                        if (subKey != null)
                                        {
                                            version = (string) subKey.GetValue("Version", string.Empty);
                                            install = subKey.GetValue("Install", string.Empty).ToString();
                                            if (version != string.Empty)
                                            {
                                                if (install == "1")
                                                {
                                                    versions.Add(version);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }


            // The sort compares strings, not numeric versions. For example, "4.8.09032" sorts
            // after "4.0.30319" because '8' is greater than '0' at the third character. Duplicate
            // entries from several child keys do not affect the result.
            versions.Sort();
            if (versions.Count == 0)
            {
                return string.Empty;
            }
            // After the sort, the last element is the greatest under that string ordering.
            return versions.Last();
        }
    }
}
