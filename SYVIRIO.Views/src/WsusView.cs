/*
 * Registers a custom view with the Configuration Manager admin console: it declines configuration,
 * hooks the application-domain event handlers during initialization and reports success, and fixes
 * the view and controller types to Overview and WsusViewController.
 */
using System;
using System.Xml;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.Schema;
using Microsoft.EnterpriseManagement.UI.WpfViews;
using SYVIRIO.Forms;

namespace SYVIRIO.Views
{
    /// <summary>
    /// https://docs.microsoft.com/en-us/mem/configmgr/sdk/sample-custom-console-extensibility-myservers-example
    /// </summary>
    public class WsusView : IConsoleView2
    {
        /// <inheritdoc />
        public bool TryConfigure(ref XmlElement persistedConfigurationData) => false;

        /// <inheritdoc />
        public bool TryInitialize(ScopeNode scopeNode, AssemblyDescription resourceAssembly, ViewAssemblyDescription viewDetail)
        {
            // This is called on every initialization; the scope node and assembly arguments are
            // not used.
            AppDomainEventHandlers.HookHandlers();

            // Success is reported unconditionally; an exception from the hook call propagates
            // instead of returning false.
            return true;
        }

        /// <inheritdoc />
        public Type TypeOfView { get; } = typeof(Overview);

        /// <inheritdoc />
        public Type TypeOfViewController { get; } = typeof(WsusViewController);
    }
}
