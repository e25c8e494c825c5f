namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest
{
    /// <summary>The components the manifest lists, or the error.</summary>
    public class ManifestReadResults
    {
        public string Error { get; set; }
        public ManifestComponent[] Components { get; set; }
    }
}
