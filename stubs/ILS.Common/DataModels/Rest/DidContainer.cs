// Stand-in for the outside ILS.Common library: a machine identity answer of the licence portal.
namespace ILS.Common.DataModels.Rest
{
    public class DidContainer : RestContainer<DecentralizedIdentifierDto>
    {
    }
}
