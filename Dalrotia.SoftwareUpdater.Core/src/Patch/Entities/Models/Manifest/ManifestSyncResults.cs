namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest
{
    /// <summary>State of a local component file against the manifest, or the error.</summary>
    public class ManifestSyncResults
    {
        public string Error { get; set; }
        public ManifestComponent Component { get; set; }
        public LocalFileInfo LocalFileInfo { get; set; }
    }
}
