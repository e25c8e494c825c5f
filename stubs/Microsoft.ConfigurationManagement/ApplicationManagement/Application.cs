// Stand-in for the site server SDK's application model (Microsoft.ConfigurationManagement.ApplicationManagement): an
// application with its display information, owners and deployment types, as the extension builds it before storing
// it on the site. Only the members that the extension's code calls.
using System.Collections.Generic;

namespace Microsoft.ConfigurationManagement.ApplicationManagement
{
    /// <summary>The base of the named objects of the application model; the scope that new objects are created in.</summary>
    public abstract class NamedObject
    {
        public static string DefaultScope { get; set; }

        public string Title { get; set; }
    }

    public sealed class Application : NamedObject
    {
        public string SoftwareVersion { get; set; }

        public string Publisher { get; set; }

        public bool AutoDistribute { get; set; }

        public List<User> Owners { get; } = new List<User>();

        public AppDisplayInfoCollection DisplayInfo { get; } = new AppDisplayInfoCollection();

        public List<DeploymentType> DeploymentTypes { get; } = new List<DeploymentType>();
    }

    public sealed class User
    {
        public string Qualifier { get; set; }

        public string Id { get; set; }
    }

    public sealed class AppDisplayInfo
    {
        public string Title { get; set; }

        public string Publisher { get; set; }

        public string Version { get; set; }

        public string Language { get; set; }
    }

    /// <summary>The localized display entries of an application, and the language shown by default.</summary>
    public sealed class AppDisplayInfoCollection : List<AppDisplayInfo>
    {
        public string DefaultLanguage { get; set; }
    }
}
