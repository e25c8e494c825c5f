// Stand-in for the outside ILS.Common library: an entitlement list answer of the licence portal.
namespace ILS.Common.DataModels.Rest
{
    public class EntitlementContainer : RestContainer<ProductEntitlementResponseDto>
    {
    }
}
