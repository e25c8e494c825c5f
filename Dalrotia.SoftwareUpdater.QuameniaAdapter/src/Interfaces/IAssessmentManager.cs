using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment;
using System.Net.NetworkInformation;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Interfaces
{
    public interface IAssessmentManager
    {
        /// <summary>
        /// Scans the machine with Calvavex technology provided for missing patches
        /// </summary>
        ScanResults Scan(SeverityLevelEnum[] securityPatchesSeverity, SeverityLevelEnum[] nonSecurityPatchesSeverity);
    }
}
