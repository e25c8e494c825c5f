// Stand-in for the outside ILS.Common library: a licence request.
namespace ILS.Common.DataModels
{
    public class LicenseRequestDto
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public string ProductGroup { get; set; }
        public string MachineId { get; set; }
        public long Quantity { get; set; }
    }
}
