// Stand-in for the outside ILS.Common library: a signed licence as the portal sends and the client stores it.
// Dates are text ("MM/dd/yyyy HH:mm:ss +hh:mm"), the organization category a number.
namespace ILS.Common.DataModels
{
    public class LicenseDto
    {
        public string ProductName { get; set; }
        public string ProductBrandName { get; set; }
        public long ProductId { get; set; }
        public int OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public int OrganizationCategory { get; set; }
        public string MachineId { get; set; }
        public string ProductVersion { get; set; }
        public int Quantity { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Signature { get; set; }
    }
}
