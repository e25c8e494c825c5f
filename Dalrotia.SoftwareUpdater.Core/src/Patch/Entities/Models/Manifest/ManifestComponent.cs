namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest
{
    /// <summary>A component of the manifest; Status tells a signature check passed.</summary>
    public class ManifestComponent
    {
        public string ComponentId { get; set; }
        public string ComponentName { get; set; }
        public bool Status { get; set; }
    }
}
