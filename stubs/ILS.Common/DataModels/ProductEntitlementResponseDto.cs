// Stand-in for the outside ILS.Common library: the entitlements that the portal lists for a product group.
using System.Collections.Generic;

namespace ILS.Common.DataModels
{
    public class ProductEntitlementResponseDto
    {
        public List<ProductEntitlementEntityDto> Entities { get; set; } = new List<ProductEntitlementEntityDto>();

        public int Count => Entities?.Count ?? 0;
    }
}
