namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest
{
    /// <summary>Download address of a component file or delta.</summary>
    public class DownloadInfo
    {
        public string Uri { get; set; }
    }
}
