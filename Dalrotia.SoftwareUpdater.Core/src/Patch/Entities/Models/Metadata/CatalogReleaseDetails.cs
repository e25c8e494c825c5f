namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>Build date and version of the catalog in use, or the error.</summary>
    public class CatalogReleaseDetails
    {
        public string BuiltDateString { get; set; }
        public string CatalogVersion { get; set; }
        public string Error { get; set; }
    }
}
