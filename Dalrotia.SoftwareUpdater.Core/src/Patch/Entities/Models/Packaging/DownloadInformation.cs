/*
 * Download data carried by PackagingResults: the vendor address, the file size, a signing flag, a
 * file name and the engine's int download method.
 */
namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Packaging
{
    /// <summary>Where and how a patch file downloads.</summary>
    public class DownloadInformation
    {
        public string VendorUri { get; set; }
        public long FileSize { get; set; }
        public bool IsSignedByVendor { get; set; }
        public string LanguageCalvavexFilename { get; set; }
        public int DownloadMethod { get; set; }
    }
}
