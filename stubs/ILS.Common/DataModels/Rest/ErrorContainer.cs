// Stand-in for the outside ILS.Common library: an error answer of the licence portal.
namespace ILS.Common.DataModels.Rest
{
    public class ErrorContainer : RestContainer<RestError>
    {
    }
}
