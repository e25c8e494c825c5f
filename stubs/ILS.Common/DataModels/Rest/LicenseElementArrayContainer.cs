// Stand-in for the outside ILS.Common library: a batch licence answer of the licence portal.
using System.Collections.Generic;

namespace ILS.Common.DataModels.Rest
{
    public class LicenseElementArrayContainer : RestContainer<List<LicenseElementDto>>
    {
    }
}
