// Stand-in for the outside ILS.Common library: one entry of an entitlement list.
namespace ILS.Common.DataModels
{
    public class ProductEntitlementEntityDto
    {
        public ProductEntitlementDataDto Object { get; set; }
    }
}
