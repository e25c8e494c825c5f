/*
 * Builds the list of installed programs on the local machine from the registry's Uninstall keys,
 * and adds to each entry its installer type, architecture, modify/repair flags and an icon path.
 * CollectEntriesFromRegistry drives the scan: it opens HKLM in the 64-bit and then the 32-bit
 * view, or only the 32-bit view on a 32-bit OS. For each view, GetProgramsFromUninstallPath opens
 * the Uninstall key, and GetProgramsFromUninstallHive sends each readable subkey to one of three
 * collectors according to its SystemComponent and WindowsInstaller values. Each collector builds
 * an entry through GenerateProduct, which fills the remaining fields through CollectAttributes and
 * SetArchitecture. Browsers registered under StartMenuInternet are then merged in, the list is
 * sorted by DisplayName, and progress is reported through the shared InternalEventProxy singleton.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalrotia.SoftwareUpdater.Core.Base;
using Microsoft.Win32;
using Dalrotia.SoftwareUpdater.Core.Enums;
using System.Linq;
using NLog;
using System.Text.RegularExpressions;
using Dalrotia.SoftwareUpdater.Core.Extensions;
using System.Management;
using Dalrotia.SoftwareUpdater.Inspector.Utils;
using System.IO;
using Dalrotia.SoftwareUpdater.Core.Utils;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.Registry
{
    /// <summary>
    /// Serves both as one installed-program record and as the collector that produces such records.
    /// The collector methods run on an instance and write their results into new instances, except
    /// for UninstallString, which two collectors assign on the calling instance.
    /// </summary>
    public class InstalledApplication : BaseProduct, IComparable<InstalledApplication>, IEquatable<InstalledApplication>
    {
        /// <summary>
        /// Shared class logger; collectors log per-key failures through it and continue, so one
        /// unreadable subkey does not stop the scan.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        #region Constructor
        /// <summary>
        /// Name-only instance. DisplayVersion is String.Empty, which EqualsByNameAndVersion does not treat as
        /// equal to null.
        /// </summary>
        public InstalledApplication(string programDisplayName)
        {
            DisplayVersion = String.Empty;
            ParentDisplayName = String.Empty;
            DisplayName = programDisplayName;
        }

        /// <summary>
        /// Full constructor; GenerateProduct passes true for programUpdate and then resets IsUpdate
        /// in its object initializer, which runs after this body.
        /// </summary>
        public InstalledApplication(string programDisplayName, string programParentDisplayName, bool programUpdate, string programVersion)
        {
            DisplayName = programDisplayName;
            ParentDisplayName = programParentDisplayName;
            IsUpdate = programUpdate;
            DisplayVersion = programVersion;
        }
        #endregion


        #region Properties
        public string ParentDisplayName
        {
            get;
            set;
        }
        /// <summary>
        /// Full registry path of the Uninstall subkey the entry was read from, taken from
        /// RegistryKey.Name in CollectAttributes.
        /// </summary>
        public string KeyPath { get; set; }
        public EInstallerType EInstallerType { get; set; }
        public string DefaultValue { get; set; }
        public string InstallLocation { get; set; }
        public string UninstallString { get; set; }
        /// <summary>
        /// Set by CollectAttributes when the key has a QuietUninstallString value; UninstallString
        /// then holds that quiet command instead of the plain one.
        /// </summary>
        public bool HasQuietUninstall { get; set; }
        public string Publisher { get; set; }
        public string InstallDate { get; set; }
        public string InstallSource { get; set; }
        public string Language { get; set; }
        public string VersionMajor { get; set; }
        public string VersionMinor { get; set; }
        public string VersionRevision { get; set; }
        public string VersionBuild { get; set; }
        /// <summary>
        /// True only when the key's SystemComponent value parsed to exactly 1.
        /// </summary>
        public bool SystemComponent { get; set; }
        public bool WindowsInstaller { get; set; }
        public string ReleaseType { get; set; }
        public string ParentKeyName { get; set; }
        public string ProductIcon { get; set; }
        public string ProductIconBinary { get; set; }
        public string ModifyPath { get; set; }
        public bool NoRemove { get; set; }
        public bool NoModify{ get; set; }
        public bool NoRepair { get; set; }
        /// <summary>
        /// Same full key path as KeyPath, set by GenerateProduct before CollectAttributes runs.
        /// </summary>
        public string UninstallHive { get; set; }
        /// <summary>
        /// Marks entries classified as updates (KB-named keys, keys with a ParentKeyName, or update
        /// ReleaseTypes); these are produced only when includeUpdates is true.
        /// </summary>
        public bool IsUpdate { get; set; }
        public bool IsOutDated { get; set; }
        public bool CanAutoUpdate { get; set; }
        public bool UserInstallation { get; set; }
        public List<string> UserInstallationSids { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Orders by DisplayName with culture-sensitive string.Compare, where null sorts before any
        /// string; List.Sort in CollectEntriesFromRegistry relies on this. Version is ignored, and
        /// because List.Sort is unstable, entries with equal names have no defined order among
        /// themselves.
        /// </summary>
        public int CompareTo(InstalledApplication other)
        {
            return string.Compare(DisplayName, other.DisplayName);
        }
        /// <summary>
        /// List.Contains reaches this through EqualityComparer&lt;T&gt;.Default, so a Contains check
        /// in this class compares DisplayName and DisplayVersion with ordinal ==.
        /// </summary>
        bool IEquatable<InstalledApplication>.Equals(InstalledApplication other)
        {
            return EqualsByNameAndVersion(other);
        }

        /// <summary>
        /// Entry point for a full scan of every registry view; returns a new sorted list and lets a
        /// failure of the overall scan propagate after logging.
        /// </summary>
        public List<InstalledApplication> GetInstalledPrograms(bool includeUpdates)
        {
            return this.CollectEntriesFromRegistry(includeUpdates);
        }

        /// <summary>
        /// Reads one already-opened Uninstall key and returns null when uninstallKey is null.
        /// existingProgramList is only read, never modified; the returned list holds just the new
        /// entries from this key, and the caller appends them.
        /// </summary>
        public List<InstalledApplication> GetProgramsFromUninstallHive(RegistryKey uninstallKey, RegistryKey classesKey, List<InstalledApplication> existingProgramList, bool includeUpdates)
        {
            if (uninstallKey == null)
            {
                return null;
            }

            InternalEventProxy notification = InternalEventProxy.Instance;
            // Each hive contributes 5 progress units in total, split evenly over its subkeys: with
            // 20 subkeys each step reports 0.25, and a key with no subkeys reports the whole 5 at
            // once.
            var totalProgressCount = uninstallKey.SubKeyCount;

            float progressPerCurrentKey = 1.0f;

            if (totalProgressCount == 0)
            {
                notification.DoProgressValue(5.0f);
            }
            else
            {
                progressPerCurrentKey = 5.0F / totalProgressCount;
            }

            List<InstalledApplication> programList = new List<InstalledApplication>();

            // A failure in one subkey is logged by the catch below, and the loop moves on to the
            // next subkey.
            foreach (string name in uninstallKey.GetSubKeyNames())
            {
                notification.DoProgressValue(progressPerCurrentKey);

                try
                {
                    // If the subkey cannot be opened, programKey is null and systemComponent stays
                    // 0, so the WindowsInstaller read below throws and the catch logs it.
                    CheckSystemComponent(uninstallKey, name, out RegistryKey programKey, out int systemComponent);
                    // System components skip the update and UninstallString filters that ordinary
                    // entries go through.
                    if (systemComponent == 1)
                    {
                        CollectSystemComponentEntries(existingProgramList, programKey, systemComponent, name, programList);
                        continue;
                    }

                    // Package management tools obfuscate information about the software they install by setting a random GUID in the WindowsInstaller 
                    // value in the registry key associated with the product and then replacing the registry key with a copy of the Windows Installer 
                    // registry key. To find and query Windows Installer products, we must use the information about the product that can be obtained 
                    // from the Windows Installer product keys.
                    if (Convert.ToInt32(programKey.GetValue("WindowsInstaller", 0)) != 1)
                    {
                        // Keys whose WindowsInstaller value is not 1 (a missing value reads as 0)
                        // go through the update and UninstallString rules; only keys with
                        // WindowsInstaller set to 1 reach the product-code name lookup below.
                        CollectInstallerEntries(existingProgramList, includeUpdates, programKey, name, systemComponent, programList);
                        continue;
                    }
                    // Target programs that are WindowsInstaller
                    CollectWindowsInstallerEntries(classesKey, programKey, name, systemComponent, programList);
                }
                catch (Exception exception)
                {
                    Logger.Error(exception);
                }
            }

            // The caller GetProgramsFromUninstallPath also closes this key in its finally block.
            uninstallKey?.Close();
            return programList;
        }

        public override string ToString()
        {
            return DisplayName;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Determine whether this instance is equal to another
        /// </summary>
        /// <param name="other">An installed program to compare with this instance</param>
        /// <returns>True if the class member variables are equal, otherwise false</returns>
        public bool EqualsByNameAndVersion(InstalledApplication other)
        {
            // Ordinal comparison of both fields; null and an empty string count as different, and
            // other must not be null.
            return DisplayName == other.DisplayName && DisplayVersion == other.DisplayVersion;
        }

        internal void CollectInstallerEntries(List<InstalledApplication> existingProgramList, bool includeUpdates, RegistryKey programKey, string name, int systemComponent, List<InstalledApplication> programList)
        {
            // Matches key names that end in KB followed by exactly six digits, such as one ending
            // _KB123456; a seven-digit suffix such as KB1234567 does not match.
            var kbRegex = new Regex("KB[0-9]{6}$");
            var releaseType = Convert.ToString(programKey.GetValue("ReleaseType", string.Empty));
            var displayVersion = string.Empty;

            // DisplayVersion is read in its own guarded step, so an unreadable version leaves it
            // empty without dropping the entry.
            try
            {
                displayVersion = Convert.ToString(programKey.GetValue("DisplayVersion", string.Empty));
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }

            var parentKeyName = Convert.ToString(programKey.GetValue("ParentKeyName", string.Empty));
            // Any one of these marks the key as an update: a KB-style key name, a non-empty
            // ParentKeyName, or one of three ReleaseType strings, compared case-sensitively.
            if (kbRegex.Match(name).Success ||
                (!parentKeyName.IsEmpty()) ||
                (releaseType == "Security Update") ||
                (releaseType == "Update Rollup") ||
                (releaseType == "Hotfix"))
            {
                // Updates are returned only when includeUpdates is set; otherwise they are dropped
                // here and never reach the ordinary-program path.
                if (includeUpdates)
                {
                    var displayName = Convert.ToString(programKey.GetValue("DisplayName", string.Empty));
                    // Duplicates are checked against existingProgramList only, not against entries
                    // added to programList earlier in this same hive.
                    if (!displayName.IsEmpty() && !ProgramObjectExists(displayName, existingProgramList))
                    {
                        // create program
                        var prog = GenerateProduct(displayName, programKey, displayVersion, systemComponent, true);
                        // Passing true to GenerateProduct marks the entry IsUpdate; the icon falls
                        // back to GetIconFullpath when ProductIcon is still empty after
                        // GenerateProduct.
                        if (prog.ProductIcon.IsEmpty())
                        {
                            prog.ProductIcon = GetIconFullpath(programKey);
                        }

                        // add to program list
                        programList.Add(prog);
                    }
                }

                return;
            }

            // user installed programs have no UninstallString 
            if (!programKey.GetValueNames().Any(valuename =>
                String.Equals("UninstallString", valuename, StringComparison.CurrentCultureIgnoreCase)))
            {
                // Value names are compared case-insensitively, and only the value's presence is
                // tested, so a key whose UninstallString value is empty still passes.
                return;
            }

            {
                var programDisplayName = Convert.ToString(programKey.GetValue("DisplayName", string.Empty));

                // The version is not compared, so a name already found in an earlier registry view
                // is skipped even if its DisplayVersion differs.
                if (programDisplayName.IsEmpty() || ProgramObjectExists(programDisplayName, existingProgramList))
                {
                    // Check if this software package is already in the installed list
                    return;
                }

                // create program
                var prog = GenerateProduct(programDisplayName, programKey, displayVersion, systemComponent);
                if (prog.ProductIcon.IsEmpty())
                {
                    prog.ProductIcon = GetIconFullpath(programKey);
                }

                // add to program list
                programList.Add(prog);
            }
        }

        /// <summary>
        /// Handles keys whose SystemComponent is 1; these are kept without the update or
        /// UninstallString checks, and DisplayName falls back to the ProgramName value. As in the
        /// ordinary path, duplicates are checked against existingProgramList only.
        /// </summary>
        internal void CollectSystemComponentEntries(List<InstalledApplication> existingProgramList, RegistryKey programKey, int systemComponent,
            string name, List<InstalledApplication> programList)
        {
            string displayVersion = string.Empty;
            string programName = string.Empty;
            try
            {
                programName = Convert.ToString(programKey.GetValue("DisplayName", string.Empty));

                if (programName.IsEmpty())
                {
                    programName = Convert.ToString(programKey.GetValue("ProgramName", string.Empty));
                }
                // This assigns UninstallString on the collector instance, not on the new entry;
                // the entry gets its own value when CollectAttributes reads the key.
                UninstallString = Convert.ToString(programKey.GetValue("UninstallString", string.Empty));
                displayVersion = Convert.ToString(programKey.GetValue("DisplayVersion", string.Empty));
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }

            if (programName.IsEmpty() || ProgramObjectExists(programName, existingProgramList))
            {
                return;
            }
            // No icon lookup is made for system components, unlike the other two collectors.
            InstalledApplication prog = GenerateProduct(programName, programKey, displayVersion, systemComponent);
            programList.Add(prog);
        }

        /// <summary>
        /// Handles Windows Installer keys. When DisplayName is missing, the subkey name is taken as
        /// a product code, translated into the packed key name used under Installer\Products, and
        /// looked up there to read ProductName.
        /// </summary>
        internal void CollectWindowsInstallerEntries(RegistryKey classesKey, RegistryKey programKey, string name, int systemComponent, List<InstalledApplication> programList)
        {
            string displayVersion = string.Empty;
            string programName = string.Empty;
            try
            {
                displayVersion = Convert.ToString(programKey.GetValue("DisplayVersion", string.Empty));
                programName = Convert.ToString(programKey.GetValue("DisplayName", string.Empty));
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }

            if (programName.IsEmpty())
            {
                // try to translate the name of the product from the product code
                var installerKeyName = GetInstallerKeyNameFromGuid(name);
                // GetInstallerKeyNameFromGuid returns an empty string for names without a brace; a
                // null classesKey makes this call throw, and the caller logs the exception.
                var classesProductSub = classesKey.OpenSubKey(installerKeyName);
                if (classesProductSub != null)
                {
                    programName = Convert.ToString(classesProductSub.GetValue("ProductName", String.Empty));
                    UninstallString = Convert.ToString(programKey.GetValue("UninstallString", string.Empty));
                    displayVersion = Convert.ToString(programKey.GetValue("DisplayVersion", string.Empty));
                }
            }

            // Duplicates are checked against this hive's programList rather than
            // existingProgramList.
            if (programName.IsEmpty() || ProgramObjectExists(programName, programList))
            {
                return;
            }

            InstalledApplication prog = GenerateProduct(programName, programKey, displayVersion, systemComponent);

            // Icon order: DisplayIcon copied by LookupIconFromInstallerHive, then the
            // Installer\Products ProductIcon, then the three-stage search in GetIconFullpath.
            if (prog.ProductIcon.IsEmpty())
            {
                LookupIconFromInstallerHive(prog, name);
                if (prog.ProductIcon.IsEmpty())
                {
                    prog.ProductIcon = GetIconFullpath(programKey);
                }
            }

            programList.Add(prog);
        }

        /// <summary>
        /// Opens the given view's Uninstall key for reading and returns its entries. Returns null
        /// when the key is missing or when opening or reading it throws; that exception is
        /// discarded without logging.
        /// </summary>
        internal List<InstalledApplication> GetProgramsFromUninstallPath(RegistryKey registryKey, RegistryKey classesKey, List<InstalledApplication> existingList, bool includeUpdates)
        {
            List<InstalledApplication> progs = null;
            RegistryKey uninstallKey = null;
            try
            {
                // get programs from Uninstall hive
                uninstallKey = registryKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"
                    , RegistryKeyPermissionCheck.ReadSubTree
                    , System.Security.AccessControl.RegistryRights.ExecuteKey);
                if (uninstallKey != null)
                {
                    progs = GetProgramsFromUninstallHive(uninstallKey, classesKey, existingList, includeUpdates);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (uninstallKey != null)
                {
                    uninstallKey.Close();
                }
            }

            return progs;
        }

        /// <summary>
        /// Counts the Uninstall subkeys in a view using the same open rules as
        /// GetProgramsFromUninstallPath; a missing key or any error yields 0.
        /// </summary>
        internal int GetKeyCountProgramsFromUninstallPath(RegistryKey registryKey)
        {
            RegistryKey uninstallKey = null;
            try
            {
                uninstallKey = registryKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"
                    , RegistryKeyPermissionCheck.ReadSubTree
                    , System.Security.AccessControl.RegistryRights.ExecuteKey);
                if (uninstallKey != null)
                {
                    return uninstallKey.SubKeyCount;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                uninstallKey?.Close();
            }
            return 0;
        }

        internal List<InstalledApplication> CollectEntriesFromRegistry(bool includeUpdates)
        {
            List<InstalledApplication> programList = new List<InstalledApplication>();

            try
            {
                InternalEventProxy notification = InternalEventProxy.Instance;
                // Raises the shared StepCount by 4, or by 6 on a 64-bit OS, before reporting the
                // first step.
                notification.StepCount += 4;
                if (Environment.Is64BitOperatingSystem)
                {
                    notification.StepCount += 2;
                }

                notification.DoProgress();


                // The 64-bit view is read first, and its entries are already in programList when
                // the 32-bit view runs. Ordinary and system-component entries whose names were
                // found in the 64-bit view are therefore skipped in the 32-bit view.
                if (Environment.Is64BitOperatingSystem)
                {
                    // Slot 0 holds the 64-bit view's Installer\Products key and slot 1 the 32-bit
                    // one; each is closed right after its view is read.
                    var keyClassesInstallerProducts = new RegistryKey[2];

                    using (RegistryKey r64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                    {
                        keyClassesInstallerProducts[0] = r64.OpenSubKey(@"Software\Classes\Installer\Products");
                        List<InstalledApplication> categorizedList64 = GetProgramsFromUninstallPath(r64, keyClassesInstallerProducts[0], programList, includeUpdates);
                        if (categorizedList64 != null)
                        {
                            programList.AddRange(categorizedList64);
                        }
                        keyClassesInstallerProducts[0]?.Close();
                    }

                    using (RegistryKey r32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    {
                        keyClassesInstallerProducts[1] = r32.OpenSubKey(@"Software\Classes\Installer\Products");
                        List<InstalledApplication> categorizedList32 = GetProgramsFromUninstallPath(r32, keyClassesInstallerProducts[1], programList, includeUpdates);
                        if (categorizedList32 != null)
                        {
                            programList.AddRange(categorizedList32);
                        }
                        keyClassesInstallerProducts[1]?.Close();
                    }

                    notification.DoProgress();
                }
                else
                {
                    var keyClassesInstallerProducts = new RegistryKey[2];

                    using (RegistryKey r32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    {
                        keyClassesInstallerProducts[1] = r32.OpenSubKey(@"Software\Classes\Installer\Products");
                        List<InstalledApplication> categorizedList32 = GetProgramsFromUninstallPath(r32, keyClassesInstallerProducts[1], programList, includeUpdates);
                        if (categorizedList32 != null)
                        {
                            programList.AddRange(categorizedList32);
                        }
                        keyClassesInstallerProducts[1]?.Close();
                    }
                    notification.DoProgress();
                }

                // Browser discovery failures are logged and leave the registry results intact.
                try
                {
                    CheckForInstalledWebBrowsers(programList);
                }
                catch (Exception exception)
                {
                    Logger.Error(exception);
                }

                //Sort list
                programList.Sort();
            }
            catch (Exception ex)
            {
                // Logged at debug level and rethrown unchanged, so callers of GetInstalledPrograms
                // see the original exception.
                Logger.Debug(ex);
                throw;
            }

            return programList;
        }

        /// <summary>
        /// Fills ProductIcon for a Windows Installer entry. A non-empty DisplayIcon is copied
        /// as-is, quotes and icon index included. Otherwise the ProductIcon value stored under HKLM
        /// Software\Classes\Installer\Products for the packed product code is read and passed
        /// through Helper.ExtractFullPath.
        /// </summary>
        internal void LookupIconFromInstallerHive(InstalledApplication application, string subKeyName)
        {
            try
            {
                if (!application.DisplayIcon.IsEmpty())
                {
                    application.ProductIcon = application.DisplayIcon;
                    return;
                }

                // Registry.LocalMachine uses the process's default view, which is not necessarily
                // the view the entry came from.
                var classesProducts = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Classes\Installer\Products");
                if (classesProducts == null)
                {
                    return;
                }

                var installerKeyName = GetInstallerKeyNameFromGuid(subKeyName);
                var classProduct = classesProducts.OpenSubKey(installerKeyName);
                if (classProduct == null)
                {
                    return;
                }

                if (application.ProductIcon.IsEmpty())
                {
                    application.ProductIcon = Convert.ToString(
                        classProduct.GetValue("ProductIcon", String.Empty));

                    if (!application.ProductIcon.IsEmpty())
                    {
                        application.ProductIcon = Helper.ExtractFullPath(application.ProductIcon);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Resolves an icon path for an Uninstall key in three stages, and returns null rather than
        /// an empty string when all of them fail.
        /// </summary>
        internal string GetIconFullpath(RegistryKey subkey)
        {
            var displayIcon = Convert.ToString(subkey.GetValue("DisplayIcon"));
            if (!displayIcon.IsEmpty())
            {
                // Every quote in the value is removed, not only the outer pair.
                if (displayIcon.StartsWith("\""))
                {
                    displayIcon = displayIcon.Replace("\"", String.Empty);
                }

                // A value such as C:\App\app.exe,0 becomes C:\App\app.exe when that file exists;
                // if it does not, the index stays, so the extension check below sees .exe,0 and
                // rejects it.
                if (displayIcon.Contains(","))
                {
                    var exes = displayIcon.Split(new[] { ',' });
                    if (File.Exists(exes[0]))
                    {
                        displayIcon = exes[0];
                    }
                }

                if (!displayIcon.IsEmpty())
                {
                    var iconExtension = Path.GetExtension(displayIcon);
                    // The extension comparison is case-sensitive, so a path ending in .EXE or .ICO
                    // falls through to the later stages.
                    if (iconExtension == ".exe" || iconExtension == ".ico")
                    {
                        return displayIcon;
                    }
                }
            }

            try
            {
                var displayName = Convert.ToString(subkey.GetValue("DisplayName"));
                if (displayName.IsEmpty())
                {
                    return null;
                }

                // look for Icon path inside installers hive

                displayIcon = GetIconPathFromInstallerKey(displayName);
                // Second stage: a scan of HKCR Installer\Products for a ProductName equal to this
                // DisplayName.
                if (!displayIcon.IsEmpty())
                {
                    return displayIcon;
                }

                // look inside of install location
                var installLocation = Convert.ToString(subkey.GetValue("InstallLocation"));
                if (!installLocation.IsEmpty())
                {
                    try
                    {
                        // Third stage: the first .ico or .exe file found anywhere below
                        // InstallLocation, in unsorted enumeration order. An access error during
                        // enumeration ends the search, and the method returns null.
                        foreach (string file in Directory.EnumerateFiles(installLocation, "*",
                            SearchOption.AllDirectories))
                        {
                            var iconExtension = Path.GetExtension(file);
                            if (iconExtension == ".ico" || iconExtension == ".exe")
                            {
                                return file;
                            }
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Scans every subkey of HKCR Installer\Products for an exact, case-sensitive ProductName
        /// match and returns the first ProductIcon whose file exists, or an empty string. It runs
        /// once for each entry that reaches this stage, so its cost grows with the number of
        /// installed products.
        /// </summary>
        internal string GetIconPathFromInstallerKey(string productName)
        {
            string returnValue = string.Empty;
            using (RegistryKey subkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Installer\\Products"))
            {
                if (subkey == null)
                {
                    // Key doesn't exist
                    return returnValue;
                }

                foreach (string subKeyName in subkey.GetSubKeyNames())
                {
                    // Bug found in via COM registration; products key may contain null subkey
                    using (RegistryKey item = subkey.OpenSubKey(subKeyName))
                    {
                        // A subkey name that cannot be opened yields null here and is skipped.
                        if (item == null)
                        {
                            continue;
                        }

                        var currentProductName = Convert.ToString(item.GetValue("ProductName"));
                        if (currentProductName.IsEmpty() || productName != currentProductName)
                        {
                            continue;
                        }

                        var productIcon = Convert.ToString(item.GetValue("ProductIcon"));
                        // Only values containing a comma are passed through
                        // Helper.ExtractFullPath.
                        if (!productIcon.IsEmpty() && productIcon.Contains(","))
                        {
                            productIcon = Helper.ExtractFullPath(productIcon);
                        }

                        if (!productIcon.IsEmpty() && File.Exists(productIcon))
                        {
                            returnValue = productIcon;
                            return returnValue;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Copies the uninstall values onto prog and derives flags, installer type and
        /// architecture. If an exception occurs, the fields set before the failure keep their new
        /// values and the rest are left unchanged.
        /// </summary>
        internal void CollectAttributes(InstalledApplication prog, RegistryKey key)
        {
            try
            {
                prog.KeyPath = key.Name;
                prog.ParentKeyName = Convert.ToString(key.GetValue("ParentKeyName", String.Empty));
                prog.DisplayIcon = Convert.ToString(key.GetValue("DisplayIcon"));
                prog.InstallLocation = Convert.ToString(key.GetValue("InstallLocation"));
                prog.UninstallString = Convert.ToString(key.GetValue("UninstallString"));
                // A QuietUninstallString replaces UninstallString, so the msiexec detection below
                // examines the quiet command.
                if (key.GetValue("QuietUninstallString") != null)
                {
                    prog.UninstallString = Convert.ToString(key.GetValue("QuietUninstallString"));
                    prog.HasQuietUninstall = true;
                }

                prog.Publisher = Convert.ToString(key.GetValue("Publisher"));
                prog.InstallSource = Convert.ToString(key.GetValue("InstallSource"));
                prog.Language = Convert.ToString(key.GetValue("Language"));
                prog.DisplayVersion = Convert.ToString(key.GetValue("DisplayVersion", String.Empty));
                prog.VersionMajor = Convert.ToString(key.GetValue("VersionMajor"));
                prog.VersionMinor = Convert.ToString(key.GetValue("VersionMinor"));
                prog.WindowsInstaller = Convert.ToInt32(key.GetValue("WindowsInstaller", 0)) == 1;
                // A DWORD 1 and a string "1" both convert to "1"; any other value, or a missing
                // one, leaves the flag false.
                prog.NoRemove = Convert.ToString(key.GetValue("NoRemove")) == "1";
                prog.NoRepair = Convert.ToString(key.GetValue("NoRepair")) == "1";
                prog.NoModify = Convert.ToString(key.GetValue("NoModify")) == "1";
                prog.ModifyPath = Convert.ToString(key.GetValue("ModifyPath"));

                // A ModifyPath containing /X or /x, such as MsiExec.exe /X{...}, marks the product
                // as neither modifiable nor repairable.
                if (!prog.ModifyPath.IsEmpty() && prog.NoModify == false &&
                    (prog.ModifyPath.Contains("/X") || prog.ModifyPath.Contains("/x")))
                {
                    prog.NoModify = true;
                    prog.NoRepair = true;
                }
                else
                {
                    // Otherwise, a blank ModifyPath sets both flags true; a non-blank ModifyPath
                    // keeps the values read from the key.
                    if (prog.NoModify == false || prog.NoRepair == false)
                    {
                        if (String.IsNullOrWhiteSpace(prog.ModifyPath))
                        {
                            prog.NoModify = true;
                            prog.NoRepair = true;
                        }
                    }
                }

                // The installer-type checks run in order, and later ones overwrite earlier ones.
                // Windows Installer gives OTHER, Inno Setup and then InstallShield override it,
                // and Other_FOSS applies only when the type is still UNKNOWN and a quiet uninstall
                // exists.
                if (prog.WindowsInstaller == true ||
                    (!prog.UninstallString.IsEmpty() && prog.UninstallString.ToLower().Contains("msiexec")))
                {
                    prog.WindowsInstaller = true;
                    prog.EInstallerType = EInstallerType.OTHER;
                }

                //Inno Setup: Found in registry
                if (key.Name.EndsWith("_is1") ||
                    !(String.IsNullOrWhiteSpace(Convert.ToString(key.GetValue("Inno Setup: Setup Version")))))
                {
                    // A key name ending in _is1, or a non-blank Inno Setup version value, marks
                    // the entry as Inno Setup.
                    prog.EInstallerType = EInstallerType.Inno_Setup;
                }

                //InstallShield
                if (key.GetValue("dwVersionMajor") != null)
                {
                    prog.EInstallerType = EInstallerType.Installshield;
                    // InstallShield's dwVersionMajor and dwVersionMinor replace the VersionMajor
                    // and VersionMinor read above.
                    prog.VersionMajor = Convert.ToString(key.GetValue("dwVersionMajor"));
                    prog.VersionMinor = Convert.ToString(key.GetValue("dwVersionMinor"));
                }

                //EInstallerType = Any product installation that has a quiet uninstall string
                if (prog.EInstallerType == EInstallerType.UNKNOWN && prog.HasQuietUninstall == true)
                {
                    prog.EInstallerType = EInstallerType.Other_FOSS;
                }

                //Architecture
                SetArchitecture(prog, key);
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        /// <summary>
        /// Defaults to x64 and picks x86 when the key came from the 32-bit view, the OS is 32-bit,
        /// or the text x86 appears in InstallLocation, DisplayName or DisplayIcon. For example, an
        /// InstallLocation under C:\Program Files (x86) yields x86 even when the key was read from
        /// the 64-bit view.
        /// </summary>
        internal void SetArchitecture(InstalledApplication prog, RegistryKey key)
        {
            if (key == null)
            {
                return;
            }

            //different available options - bool Is64BitOperatingSystem, enum RegistryView View (Registry32,Registry64)
            if ((key.View == RegistryView.Registry32) || (Environment.Is64BitOperatingSystem == false) ||
                ((!prog.InstallLocation.IsEmpty() && prog.InstallLocation.Contains("x86")) ||
                 (prog.DisplayName.Contains("x86") || (!prog.DisplayIcon.IsEmpty() && prog.DisplayIcon.Contains("x86")))))
            {
                prog.ProductArchitecture = "x86";
            }
            else
            {
                prog.ProductArchitecture = "x64";
            }
        }

        /// <summary>
        /// Converts a product-code key name to the packed form used under Installer\Products: the
        /// first three groups are reversed whole, and the last two have each character pair
        /// swapped. Example: {12345678-ABCD-EF01-2345-6789ABCDEF01} gives 87654321, DCBA, 10FE,
        /// 3254 and 7698BADCFE10, joined as 87654321DCBA10FE32547698BADCFE10.
        /// </summary>
        internal string GetInstallerKeyNameFromGuid(string guidName)
        {
            if (!guidName.Contains("{"))
            {
                return String.Empty;
            }

            // A name with fewer than five groups, or with an odd-length fourth or fifth group,
            // throws inside the loops and yields an empty string.
            try
            {
                var guidStrings = guidName.Replace("{", String.Empty).Replace("}", String.Empty).Split('-');
                var sb = new StringBuilder();
                for (int i = 0; i <= 2; i++)
                {
                    sb.Append(ReverseString(guidStrings[i]));
                }
                for (int i = 3; i <= 4; i++)
                {
                    var substringCount = guidStrings[i].Length;
                    for (int k = 0; k < substringCount; k = k + 2)
                    {
                        sb.Append(guidStrings[i][k + 1]);
                        sb.Append(guidStrings[i][k]);
                    }
                }
                return sb.ToString();
            }
            catch (Exception)
            {
            }
            return String.Empty;
        }

        /// <summary>
        /// Exact ordinal name match; the version is ignored.
        /// </summary>
        internal bool ProgramObjectExists(string programName, List<InstalledApplication> listToCheck)
        {
            return listToCheck.Exists(p => p.DisplayName == programName);
        }

        /// <summary>
        /// Reads browsers registered under SOFTWARE\Clients\StartMenuInternet in the 32-bit HKLM
        /// view and merges them into programList. A browser whose name appears inside an existing
        /// DisplayName updates that entry, and any other browser is appended. Does nothing for a
        /// null or empty list.
        /// </summary>
        internal void CheckForInstalledWebBrowsers(List<InstalledApplication> programList)
        {
            if (programList == null || (programList.Count == 0))
            {
                return;
            }

            var webViewers = new List<InstalledApplication>();

            try
            {
                using (RegistryKey r = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    RegistryKey webClientsRootKey = r.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet");
                    if (webClientsRootKey == null)
                    {
                        return;
                    }

                    var webClients = webClientsRootKey.GetSubKeyNames();

                    foreach (var clientName in webClients)
                    {
                        CollectBrowsersFromRegistry(webClientsRootKey, clientName, webViewers);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Error(exc);
            }

            if (webViewers.Count == 0)
            {
                return;
            }

            foreach (var viewer in webViewers)
            {
                // Find returns the first entry whose DisplayName contains the browser's name,
                // case-sensitively; for example, a browser named Mozilla Firefox matches an entry
                // named Mozilla Firefox (x64 en-US).
                var item = programList.Find(obj =>
                    !string.IsNullOrEmpty(obj.DisplayName) && obj.DisplayName.Contains(viewer.DisplayName));

                if (item == null)
                {
                    programList.Add(viewer);
                }
                else
                {
                    ProgramListAddBrowser(item, viewer);
                }
            }
        }

        /// <summary>
        /// Builds one browser record from a client's shell\open\command default value; any failure
        /// skips that client without logging.
        /// </summary>
        internal void CollectBrowsersFromRegistry(RegistryKey webClientsRootKey, string subKeyName,
            List<InstalledApplication> viewers)
        {
            try
            {
                var client = webClientsRootKey.OpenSubKey(subKeyName);

                var commandKey = client?.OpenSubKey("shell")?.OpenSubKey("open")?.OpenSubKey("command");
                if (commandKey == null)
                {
                    return;
                }

                string commandValue = Convert.ToString(commandKey.GetValue(null));
                if (string.IsNullOrEmpty(commandValue))
                {
                    return;
                }

                // Only leading and trailing quotes are trimmed, so a command with arguments after
                // the path fails the File.Exists check and the client is skipped.
                commandValue = commandValue.Trim("\"".ToCharArray());
                if (!File.Exists(commandValue))
                {
                    return;
                }

                string architecture;
                try
                {
                    // A null or false result gives x86. If the check throws, a path containing
                    // (x86) gives x86 and any other path gives x64.
                    var is64Bit = BinaryFileManager.BinaryIs64Bit(commandValue);
                    architecture = is64Bit.HasValue && is64Bit.Value ? "x64" : "x86";
                }
                catch (Exception)
                {
                    architecture = commandValue.Contains("(x86)") ? "x86" : "x64";
                }

                // The name-only constructor is seeded with this collector's DisplayName, which the
                // initializer then replaces with the client key's default value.
                var browserDetails = new InstalledApplication(DisplayName)
                {
                    InstallPath = Path.GetDirectoryName(commandValue),
                    DisplayName = (string)client.GetValue(null),
                    DisplayVersion = BinaryFileManager.GetVersionInformation(commandValue),
                    ProductArchitecture = architecture,
                    DisplayIcon = commandValue,
                    ProductIcon = commandValue
                };

                // Contains goes through IEquatable, so a record with the same name and version as
                // one already gathered is skipped.
                if (!viewers.Contains(browserDetails))
                {
                    viewers.Add(browserDetails);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For Chrome (both names contain chrome, ignoring case), the browser's icon, architecture,
        /// version and path overwrite those of the entry. For other browsers, only an empty icon,
        /// version or path is filled. The caller's Find already guarantees that the containment
        /// test below holds.
        /// </summary>
        internal void ProgramListAddBrowser(InstalledApplication item, InstalledApplication viewer)
        {
            if (item.DisplayName.ToLower().Contains("chrome") && viewer.DisplayName.ToLower().Contains("chrome"))
            {
                item.ProductIcon = viewer.ProductIcon;
                item.ProductArchitecture = viewer.ProductArchitecture;
                item.DisplayVersion = viewer.DisplayVersion;
                item.InstallPath = viewer.InstallPath;
                return;
            }

            if (item.DisplayName.Contains(viewer.DisplayName))
            {
                if (string.IsNullOrEmpty(item.ProductIcon))
                {
                    item.ProductIcon = viewer.ProductIcon;
                }

                if (string.IsNullOrEmpty(item.DisplayVersion))
                {
                    item.DisplayVersion = viewer.DisplayVersion;
                }

                if (string.IsNullOrEmpty(item.InstallPath))
                {
                    item.InstallPath = viewer.InstallPath;
                }
            }
        }

        /// <summary>
        /// Opens the subkey and parses its SystemComponent value; a missing value, a subkey that
        /// cannot be opened, or a non-numeric value leaves systemComponent at 0.
        /// </summary>
        private static void CheckSystemComponent(RegistryKey uninstallKey, string currentKeyName, out RegistryKey programKey, out int systemComponent)
        {
            programKey = uninstallKey.OpenSubKey(currentKeyName);
            systemComponent = 0;
            try
            {
                var compValue = programKey?.GetValue("SystemComponent", 0);
                if (compValue != null)
                {
                    int.TryParse(compValue.ToString(), out systemComponent);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates an entry and fills it from the key. The initializer resets IsUpdate to the
        /// update argument after the constructor sets it to true. CollectAttributes then overwrites
        /// DisplayVersion with the key's own DisplayVersion value.
        /// </summary>
        private InstalledApplication GenerateProduct(string displayName, RegistryKey programKey, string displayVersion, int systemComponent, bool update = false)
        {
            var prog = new InstalledApplication(displayName,
                    Convert.ToString(programKey.GetValue("ParentDisplayName", String.Empty)),
                    true,
                    displayVersion)
            {
                IsUpdate = update,
                UninstallHive = programKey.Name,
                SystemComponent = (systemComponent == 1)
            };
            CollectAttributes(prog, programKey);
            return prog;
        }

        /// <summary>
        /// Used by GetInstallerKeyNameFromGuid to reverse each of the first three product-code
        /// groups as a whole.
        /// </summary>
        private string ReverseString(string input)
        {
            char[] charArray = input.ToCharArray();
            Array.Reverse(charArray);
            return new String(charArray);
        }
        #endregion
    }
}
