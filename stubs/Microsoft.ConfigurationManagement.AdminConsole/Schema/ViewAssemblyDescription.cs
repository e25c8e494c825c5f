// Stand-in for the management console's ViewAssemblyDescription (Microsoft.ConfigurationManagement.AdminConsole.Schema):
// the description of a view's assembly and type in the console's node.
namespace Microsoft.ConfigurationManagement.AdminConsole.Schema
{
    public class ViewAssemblyDescription : AssemblyDescription
    {
    }
}
