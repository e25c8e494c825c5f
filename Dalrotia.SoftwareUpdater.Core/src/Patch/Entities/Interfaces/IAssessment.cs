using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces
{
    /// <summary>Patch scan of this machine through a patch engine.</summary>
    public interface IAssessment
    {
        ScanResults StartScan(SeverityLevelEnum[] securityPatchesSeverity, SeverityLevelEnum[] nonSecurityPatchesSeverity);
    }
}
