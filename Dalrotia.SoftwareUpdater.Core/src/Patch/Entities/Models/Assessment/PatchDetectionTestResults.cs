namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment
{
    /// <summary>File versions found and needed by the scan's file test.</summary>
    public class PatchDetectionTestResults
    {
        public PatchFileVersion PatchFileVersionFound { get; set; }
        public PatchFileVersion PatchFileVersionNeeded { get; set; }
    }
}
