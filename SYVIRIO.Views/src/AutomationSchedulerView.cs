/*
 * Registers a console view whose initialization hooks app-domain event handlers and always reports
 * success; the host then builds the view from the Overview type and its controller type.
 */
using System;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.Schema;
using Microsoft.EnterpriseManagement.UI.WpfViews;
using Microsoft.UpdateServices.Administration;
using System.Xml;
using SYVIRIO.Forms;
using System.Windows;

namespace SYVIRIO.Views
{
    public sealed class AutomationSchedulerView : IConsoleView2
    {
        /// <summary>
        /// Declines configuration by returning false and leaves the persisted data untouched.
        /// </summary>
        public bool TryConfigure(ref XmlElement persistedConfigurationData) => false;

        public bool TryInitialize(ScopeNode scopeNode, AssemblyDescription resourceAssembly, ViewAssemblyDescription viewDetail)
        {
            AppDomainEventHandlers.HookHandlers();
            return true;
        }

        public Type TypeOfView => typeof(Overview);

        public Type TypeOfViewController => typeof(AutomationSchedulerViewController);

    }
}
