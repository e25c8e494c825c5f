// Stand-in for the outside ILS.Common library: one entitlement of an organization (dates as text).
namespace ILS.Common.DataModels
{
    public class ProductEntitlementDataDto
    {
        public bool Enabled { get; set; }
        public string EndDate { get; set; }
        public int EntitlementGroupId { get; set; }
        public bool IsPerpetual { get; set; }
        public string LineNumber { get; set; }
        public string OrderId { get; set; }
        public int OrganizationId { get; set; }
        public ProductDto Product { get; set; }
        public int Quantity { get; set; }
        public int QuantityConsumed { get; set; }
        public string Sku { get; set; }
        public string StartDate { get; set; }
        public int TypeId { get; set; }
    }
}
