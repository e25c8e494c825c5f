/*
 * Settable data holder for a license record: product identity and version, owning organization and
 * its category, bound machine, quantity, validity window and a signature string.
 */
using System;

namespace MILATEC.Client.Api.DataModels
{
    public class License
    {
        public string ProductName { get; set; }
        public string ProductBrandName { get; set; }
        public long ProductId { get; set; }
        public int OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public OrganizationCategory OrganizationCategory { get; set; }
        public string MachineId { get; set; }
        public string ProductVersion { get; set; }
        public int Quantity { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        public string Signature { get; set; }
    }
}
