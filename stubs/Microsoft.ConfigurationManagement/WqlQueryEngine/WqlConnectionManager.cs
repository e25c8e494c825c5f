// Stand-in for the site server SDK's WQL connection manager (see ConnectionManagerBase).
using Microsoft.ConfigurationManagement.ManagementProvider;

namespace Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine
{
    public class WqlConnectionManager : ConnectionManagerBase
    {
    }
}
