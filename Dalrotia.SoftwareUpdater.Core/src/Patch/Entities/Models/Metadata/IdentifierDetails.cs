/*
 * One product's chain of ids up to its vendor. Error is set per entry, so each product in
 * ProductIdentifierlist can report its own failure.
 */
namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>The parent chain of one product.</summary>
    public class IdentifierDetails
    {
        public string ProductId { get; set; }
        public string VersionId { get; set; }
        public string FamilyId { get; set; }
        public string VendorId { get; set; }
        public string Error { get; set; }
    }
}
