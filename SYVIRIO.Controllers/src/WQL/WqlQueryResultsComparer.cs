using Microsoft.ConfigurationManagement.ManagementProvider;

namespace SYVIRIO.Controllers.WQL
{
}
