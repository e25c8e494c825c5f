/*
 * Builds two lists of driver state that callers read after calling the methods: the signed drivers
 * that WMI reports, and the driver updates Windows Update offers that are not yet installed. Each
 * collecting method replaces only its own list, and ClearLists empties both. A WMI error is
 * logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Dalrotia.SoftwareUpdater.Inspector.Collectors.Drivers.DeviceObjects;
using NLog;
using WUApiLib;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.Drivers
{
    /// <summary>
    /// Lists the installed drivers (WMI Win32_PnPSignedDriver) and asks Windows Update for driver updates not
    /// yet installed.
    /// </summary>
    public class DriverManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public List<SwuDeviceObject> LocalInstalledDrivers { get; } = new List<SwuDeviceObject>();

        public UpdateCollection UpdatesCollectionMetadata { get; private set; } = new UpdateCollection();

        public void CollectCurrentInstalledDrivers()
        {
            // Cleared before the query, so a repeated call does not add duplicates. If the query
            // fails partway, the entries read before the failure stay in the list.
            LocalInstalledDrivers.Clear();
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT DeviceName, DriverVersion, HardWareID, ClassGuid, DeviceClass FROM Win32_PnPSignedDriver"))
                {
                    foreach (ManagementBaseObject driver in searcher.Get())
                    {
                        // A driver with no device name or hardware id is left out. The other three
                        // columns may be null and are then stored as null.
                        if (driver["DeviceName"] == null || driver["HardWareID"] == null) continue;
                        LocalInstalledDrivers.Add(new SwuDeviceObject
                        {
                            DeviceName = driver["DeviceName"].ToString(),
                            DeviceVersion = driver["DriverVersion"]?.ToString(),
                            HardwareId = driver["HardWareID"].ToString(),
                            DeviceClassGuid = driver["ClassGuid"]?.ToString(),
                            DeviceClass = driver["DeviceClass"]?.ToString()
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // WMI is not available on every platform; no driver is listed then.
                Logger.Error(e);
            }
        }

        public bool IsDriverUpdateAvailable()
        {
            // The search result replaces the property, so a collection a caller got earlier keeps
            // the previous results. Errors from the search are not caught here and reach the
            // caller.
            UpdatesCollectionMetadata = new UpdateSession().CreateUpdateSearcher().Search("IsInstalled=0 and Type='Driver'").Updates;
            return UpdatesCollectionMetadata.Count != 0;
        }

        public void ClearLists()
        {
            LocalInstalledDrivers.Clear();
            // A new empty collection is assigned rather than the old one being emptied, so a
            // collection handed out earlier keeps its items.
            UpdatesCollectionMetadata = new UpdateCollection();
        }
    }
}
