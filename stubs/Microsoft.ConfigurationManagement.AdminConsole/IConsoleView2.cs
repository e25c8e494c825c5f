// Stand-in for the management console's IConsoleView2 (Microsoft.ConfigurationManagement.AdminConsole): the contract
// of a view that an extension adds to the console. The console creates the view, calls TryInitialize and
// TryConfigure, then creates TypeOfView and TypeOfViewController.
using System;
using System.Xml;
using Microsoft.ConfigurationManagement.AdminConsole.Schema;

namespace Microsoft.ConfigurationManagement.AdminConsole
{
    public interface IConsoleView2
    {
        bool TryConfigure(ref XmlElement persistedConfigurationData);

        bool TryInitialize(ScopeNode scopeNode, AssemblyDescription resourceAssembly, ViewAssemblyDescription viewDetail);

        Type TypeOfView { get; }

        Type TypeOfViewController { get; }
    }
}
