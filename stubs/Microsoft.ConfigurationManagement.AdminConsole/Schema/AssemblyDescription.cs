// Stand-in for the management console's AssemblyDescription (Microsoft.ConfigurationManagement.AdminConsole.Schema):
// names the assembly and type that the console loads for an extension.
namespace Microsoft.ConfigurationManagement.AdminConsole.Schema
{
    public class AssemblyDescription
    {
        public string AssemblyName { get; set; }

        public string TypeName { get; set; }
    }
}
