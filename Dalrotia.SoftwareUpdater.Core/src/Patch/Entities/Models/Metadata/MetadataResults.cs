/*
 * Answer of ReadMetadata and GetPatchDetails: the changed patches, bulletins and products, the
 * details of one patch, or Error.
 */
namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>Metadata read from the catalog, or the error.</summary>
    public class MetadataResults
    {
        public string Error { get; set; }
        public PatchDetails PatchDetails { get; set; }
        public DalrotiaPatchDetail93[] ChangedPatchesDetails { get; set; }
        public DalrotiaBulletinDetail[] ChangedBulletinDetails { get; set; }
        public PatchProduct[] ChangedProducts { get; set; }
    }
}
