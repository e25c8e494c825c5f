// Stand-in for the management console's ScopeNode (Microsoft.ConfigurationManagement.AdminConsole.Schema): a node of
// the console's navigation tree, handed to a view when the console initializes it.
namespace Microsoft.ConfigurationManagement.AdminConsole.Schema
{
    public class ScopeNode
    {
        public string Name { get; set; }
    }
}
