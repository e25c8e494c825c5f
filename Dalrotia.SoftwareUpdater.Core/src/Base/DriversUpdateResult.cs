/*
 * Collects the outcome of a driver update run. It holds one record per driver (hardware id, title,
 * success flag, result code), plus success and failure counts and a reboot flag.
 */
using System.Collections.Generic;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    public class DriversUpdateResult
    {
        public DriversUpdateResult()
        {
            UpdateInfos = new List<DriverUpdateInfo>();
        }

        public List<DriverUpdateInfo> UpdateInfos { get; set; }

        public int SuccessfulCount { get; set; }
        public int FailedCount { get; set; }
        public bool RebootNeeded { get; set; }
    }

    public class DriverUpdateInfo
    {
        public string DriverHardwareId { get; set; }
        public string Title { get; set; }
        public bool Successful { get; set; }
        public int OperationResultCode { get; set; }
    }

    public class DriverUpdateResultInfo
    {
        public string[] DeviceIds { get; set; }
        public bool RebootNeeded { get; set; }
    }
}
