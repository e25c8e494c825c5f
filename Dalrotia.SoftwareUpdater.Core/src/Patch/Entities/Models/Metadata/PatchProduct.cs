/*
 * A changed product with its parent id, architectures and service pack levels. Its dates stay as
 * strings and are not parsed into DateTime.
 */
namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>A product changed in the catalog.</summary>
    public class PatchProduct
    {
        public string ProductName { get; set; }
        public int ProductId { get; set; }
        public int ParentId { get; set; }
        public string CreatedDateCalvavex { get; set; }
        public string LifeCycleUrl { get; set; }
        public string[] Architectures { get; set; }
        public ServicepackLevel[] ServicepackLevels { get; set; }
    }
}
