using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Products;
using WUApiLib;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Inspector.Collectors.Drivers;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors
{
    /// <summary>
    /// KnownType entries let DataContractSerializer handle these member types when collector data
    /// is serialized.
    /// </summary>
    [KnownType(typeof (Product))]
    [KnownType(typeof(LastScanInfo))]
    [DataContract]
    public class ProductCollector
    {
        /// <summary>
        /// Newly created collectors carry version "1"; a deserialized one keeps the stored value.
        /// </summary>
        public ProductCollector()
        {
            Version = "1";
        }

        [DataMember]
        public List<Product> Products { get; set; }

        [DataMember]
        public LastScanInfo ScanInfo { get; set; }

        [DataMember]
        private string Version { get; set; }

        /// <summary>
        /// Returns false for data written with any other version, including a missing one.
        /// </summary>
        public bool CheckVersion()
        {
            return string.Equals(Version, "1");
        }
        
        /// <summary>
        /// Base implementations return null or do nothing; each collector overrides what it
        /// supports.
        /// </summary>
        public virtual IList<Product> Get(EApplicationTypes appTypes)
        {
            return null;
        }

        public virtual bool Load()
        {
            return false;
        }

        public virtual void SaveData()
        {
        }

        public virtual void Scan(SwuLicenseStatus licStatus)
        {
        }

        public virtual Product GetProduct(string uniqueId)
        {
            return null;
        }

        public virtual UpdateCollection CreateUpdateMetadataCollection(IList<Product> products)
        {
            return null;
        }

        public virtual void SearchWebForUpdates()
        {
        }

        /// <summary>
        /// This method is applicable only for drivers collector & shouldn't be made to extend the current
        /// collector because this would require to create two new collectors. One for the old drivers collector logic
        /// and one for the new driver manager logic. The logic wasn't completely rewritten for drivers since we would have
        /// had to rewrite a large chunk of the code base. Instead we went with creating a separate manager that handles
        /// drivers only, replacing the old logic.
        /// </summary>
        /// <returns></returns>
        public virtual DriverManager GetDriverManagerInstance()
        {
            return null;
        }
    }
}
