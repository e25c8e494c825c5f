namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest
{
    /// <summary>Whether the local file is current, and where its latest version and deltas download from.</summary>
    public class LocalFileInfo
    {
        public bool IsLocalFileInSync { get; set; }
        public DownloadInfo LatestVersionDownloadInfo { get; set; }
        public DownloadInfo[] VersionDifferencesDownloadInfo { get; set; }
    }
}
