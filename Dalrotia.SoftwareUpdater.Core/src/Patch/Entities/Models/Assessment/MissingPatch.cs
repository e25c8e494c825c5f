/*
 * Plain data of one missing patch from a scan. ProductScanResult.MissingPatches holds these, and
 * PatchDetectionTestResults carries the file versions found and needed.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment
{
    /// <summary>A patch that a scanned product misses.</summary>
    public class MissingPatch
    {
        public string PatchName { get; set; }
        public Guid PatchId { get; set; }
        public int Region { get; set; }
        public string QNumber { get; set; }
        public string BulletinName { get; set; }
        public int Severity { get; set; }
        public string InstallStateNote { get; set; }
        public bool IsCustomPatch { get; set; }
        public PatchDetectionTestResults PatchDetectionTestResults { get; set; }
    }
}
