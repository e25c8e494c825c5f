/*
 * Organization kinds; Unknown is zero, so an unset value reads as Unknown.
 */
namespace MILATEC.Client.Api.DataModels
{
    public enum OrganizationCategory
    {
        Unknown = 0,
        Customer,
        Internal,
        Partner
    }
}
