using System;
using System.Security.Principal;

using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Signature;
using Dalrotia.SoftwareUpdater.Core.Utils;

using RegistryKeyAccess = Microsoft.Win32.RegistryKey;
using Registry = Microsoft.Win32.Registry;

using NLog;
using ServiceStack.Text;

namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    //!!!  !!! DO NOT USE !!!, !!! DO NOT EXPOSE !!! 
    public class LicenseStorageInformation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LicenseStorageInformation()
        {
        }

        /// <summary>
        /// Registry string for storing license information for SWU
        /// </summary>
        public string RegistryHive { get; set; }

        /// <summary>
        /// Name of registry value for SWU launcher version
        /// </summary>
        public const string LauncherKeyName = "launcherVersion";

        /// <summary>
        /// Name of registry value for Machine
        /// </summary>
        public const string MachineKeyName = "machine";

        /// <summary>
        /// Name of iso storage file name for Updater License
        /// </summary>
        public readonly string IsoStorageFileName = "licenseFile";

        /// <summary>
        /// Registry hive location for Updater registry location
        /// </summary>
        public readonly string LicenseRegistryKey = "updaterInfo";

        /// <summary>
        /// Filled by Initialize; stays null if that fails.
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Returns false only when reading the machine id throws; an empty id still counts as
        /// success.
        /// </summary>
        public bool Initialize()
        {

            try
            {
                DeviceId = DeviceInfo.GetMachineId();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }

}
