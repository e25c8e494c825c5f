namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment
{
    /// <summary>A product the scan found, with the patches it misses.</summary>
    public class ProductScanResult
    {
        public uint Id { get; set; }
        public string ProductName { get; set; }
        public string InstanceName { get; set; }
        public int ProductRegion { get; set; }
        public uint CategoryId { get; set; }
        public MissingPatch[] MissingPatches { get; set; }
    }
}
