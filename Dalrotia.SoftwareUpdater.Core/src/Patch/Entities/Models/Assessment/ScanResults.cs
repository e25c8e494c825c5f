namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment
{
    /// <summary>Result of a patch scan: the scanned products, or the error.</summary>
    public class ScanResults
    {
        public string Error { get; set; }
        public ProductScanResult[] ProductResults { get; set; }
    }
}
