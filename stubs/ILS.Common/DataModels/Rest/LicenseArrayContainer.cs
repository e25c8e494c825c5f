// Stand-in for the outside ILS.Common library: a licence list answer of the licence portal.
using System.Collections.Generic;

namespace ILS.Common.DataModels.Rest
{
    public class LicenseArrayContainer : RestContainer<List<LicenseDto>>
    {
    }
}
