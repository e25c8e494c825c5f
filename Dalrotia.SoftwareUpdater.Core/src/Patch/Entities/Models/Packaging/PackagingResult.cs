namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Packaging
{
    /// <summary>The package built, or its failure.</summary>
    public class PackagingResult
    {
        public string PackageFile { get; set; }
        public string Status { get; set; }
    }
}
