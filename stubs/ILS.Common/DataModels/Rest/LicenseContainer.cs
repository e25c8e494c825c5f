// Stand-in for the outside ILS.Common library: a licence answer of the licence portal.
namespace ILS.Common.DataModels.Rest
{
    public class LicenseContainer : RestContainer<LicenseDto>
    {
    }
}
