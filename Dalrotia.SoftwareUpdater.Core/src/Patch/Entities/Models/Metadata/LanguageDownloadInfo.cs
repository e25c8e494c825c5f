namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>Download of a patch for one language.</summary>
    public class LanguageDownloadInfo
    {
        public uint LanguageId { get; set; }
        public string CalvavexFilename { get; set; }
        public string Url { get; set; }
        public long DownloadSize { get; set; }
    }
}
