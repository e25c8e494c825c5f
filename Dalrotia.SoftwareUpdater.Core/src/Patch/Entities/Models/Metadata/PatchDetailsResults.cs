namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>Details of several patches, or the error.</summary>
    public class PatchDetailsResults
    {
        public string Error { get; set; }
        public PatchDetails[] PatchDetails { get; set; }
    }
}
