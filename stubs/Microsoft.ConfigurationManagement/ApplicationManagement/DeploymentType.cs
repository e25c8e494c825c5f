// Stand-in for the site server SDK's deployment type: one way of installing an application (its installer, technology
// and hosting) with the requirement rules that a client must meet.
using System.Collections.Generic;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules;

namespace Microsoft.ConfigurationManagement.ApplicationManagement
{
    public sealed class DeploymentType : NamedObject
    {
        public DeploymentType(Installer installer, string technology, string hostingTechnology)
        {
            Installer = installer;
            Technology = technology;
            HostingTechnology = hostingTechnology;
        }

        public Installer Installer { get; }

        public string Technology { get; }

        public string HostingTechnology { get; }

        public List<Rule> Requirements { get; } = new List<Rule>();
    }
}
