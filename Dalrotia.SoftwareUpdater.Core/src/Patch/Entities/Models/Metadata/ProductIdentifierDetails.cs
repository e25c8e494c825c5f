namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>Vendor, family, version and product ids of products, or the errors.</summary>
    public class ProductIdentifierDetails
    {
        public string Error { get; set; }
        public ProductIdentifierlist ProductIdentifierlist { get; set; }
    }
}
