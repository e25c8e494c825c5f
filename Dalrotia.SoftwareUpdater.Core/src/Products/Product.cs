using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;

namespace Dalrotia.SoftwareUpdater.Core.Products
{
    /// <summary>
    /// An application or driver found on the machine, with what the backend knows of it
    /// (install packages, latest version). Serialized as a whole across the service contract.
    /// </summary>
    [DataContract]
    public class Product : BaseProduct
    {
        private string uniqueId;

        public Product() { }

        public Product(string programName)
        {
            ProgramName = programName;
        }

        /// <summary>
        /// Identifies the product in job ids and UI messages; name and architecture unless set.
        /// </summary>
        [DataMember]
        public string UniqueId
        {
            get { return string.IsNullOrEmpty(uniqueId) ? NameAndArchitecture : uniqueId; }
            set { uniqueId = value; }
        }

        public string NameAndArchitecture => $"{DisplayName}-{ProductArchitecture}";

        [DataMember] public string ProgramName { get; set; }
        [DataMember] public string KeyPath { get; set; }
        [DataMember] public EInstallerType EInstallerType { get; set; }
        [DataMember] public string DefaultValue { get; set; }
        [DataMember] public string InstallLocation { get; set; }
        [DataMember] public string UninstallString { get; set; }
        [DataMember] public bool HasQuietUninstall { get; set; }
        [DataMember] public string Publisher { get; set; }
        [DataMember] public string InstallDate { get; set; }
        [DataMember] public string InstallSource { get; set; }
        [DataMember] public string Language { get; set; }
        [DataMember] public string Version { get; set; }
        [DataMember] public string VersionMajor { get; set; }
        [DataMember] public string VersionMinor { get; set; }
        [DataMember] public string VersionRevision { get; set; }
        [DataMember] public string VersionBuild { get; set; }
        [DataMember] public bool SystemComponent { get; set; }
        [DataMember] public bool WindowsInstaller { get; set; }
        [DataMember] public string ReleaseType { get; set; }
        [DataMember] public string ParentKeyName { get; set; }
        [DataMember] public string ProductIcon { get; set; }
        [DataMember] public string ProductIconBinary { get; set; }
        [DataMember] public string ModifyPath { get; set; }
        [DataMember] public bool IsUpdate { get; set; }
        [DataMember] public bool IsOutDated { get; set; }
        [DataMember] public bool CanAutoUpdate { get; set; }
        [DataMember] public bool UserInstallation { get; set; }
        [DataMember] public List<string> UserInstallationSids { get; set; }
        [DataMember] public bool ParallelInstallation { get; set; }
        [DataMember] public bool IsDriver { get; set; }
        [DataMember] public string DriverClass { get; set; }
        [DataMember] public string DriverClassGuid { get; set; }
        [DataMember] public string CalvavexInformationJsonSerialized { get; set; }
        [DataMember] public List<ProductInstallInfo> InstallInfos { get; set; }

        /// <summary>
        /// Shown in the Control Panel's program list: a named entry that can be uninstalled and is no system component.
        /// </summary>
        public bool IsVisibleInControlPanel =>
            !SystemComponent && !string.IsNullOrEmpty(DisplayName) && !string.IsNullOrEmpty(UninstallString);

        /// <summary>
        /// Same name and architecture, and with <paramref name="compareVersion"/> the same displayed version.
        /// </summary>
        public bool IsSameProduct(Product other, bool compareVersion)
        {
            if (other == null)
            {
                return false;
            }
            return string.Equals(NameAndArchitecture, other.NameAndArchitecture, StringComparison.OrdinalIgnoreCase)
                   && (!compareVersion || string.Equals(DisplayVersion, other.DisplayVersion, StringComparison.OrdinalIgnoreCase));
        }
    }
}
