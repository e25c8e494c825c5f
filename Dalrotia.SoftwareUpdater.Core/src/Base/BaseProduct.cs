/*
 * Holds one software product as a flat, serializable record: display name, default download URL,
 * latest known version, language, architecture, install details, and several string properties
 * named as retrievers. The three-argument constructor fills the name, version and URL and puts the
 * product in no group. Every other value is set through its property. DataContract serialization
 * carries only the properties marked as data members.
 */
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    /// <summary>
    /// Serialization here is opt-in. ProductSpecialRetriever, ProductDependencies and
    /// ProductSpecial have no DataMember attribute, so they are neither written nor restored, and
    /// they come back null after deserialization.
    /// </summary>
    [DataContract]
    public class BaseProduct : IBaseProduct
    {
        public BaseProduct() { }

        /// <summary>
        /// Leaves all other strings null and IsSupported false, and sets Group to None explicitly.
        /// </summary>
        public BaseProduct(string productName, string latestVersion, string downloadUrl)
        {
            DisplayName = productName;
            LatestProductVersion = latestVersion;
            ProductDefaultUrl = downloadUrl;
            Group = ProductsGroup.None;
        }

        [DataMember]
        public ProductsGroup Group { get; set; }

        [DataMember]
        public string ProductIdDalrotia { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string ProductDefaultUrl { get; set; }

        [DataMember]
        public string LatestProductVersion { get; set; }

        [DataMember]
        public string ProductLanguageRetriever { get; set; }

        [DataMember]
        public string ProductDependenciesRetriever { get; set; }

        [DataMember]
        public string ProductArchitectureRetriever { get; set; }

        [DataMember]
        public string ProductVersionRetriever { get; set; }

        [DataMember]
        public string ProductArchitecture { get; set; }
        public string ProductSpecialRetriever { get; set; }

        [DataMember]
        public string ProductLanguage { get; set; }

        public BaseProduct[] ProductDependencies { get; set; }

        [DataMember]
        public string Guid { get; set; }

        [DataMember]
        public string DisplayIcon { get; set; }

        [DataMember]
        public string DisplayVersion { get; set; }
        public string ProductSpecial { get; set; }

        [DataMember]
        public string ProductUninstallHive { get; set; }

        [DataMember]
        public bool IsSupported { get; set; }

        [DataMember]
        public string InstallPath { get; set; }
    }
}
