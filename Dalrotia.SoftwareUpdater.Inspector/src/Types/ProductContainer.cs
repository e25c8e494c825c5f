using System.Collections.Generic;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Types
{
    /// <summary>
    /// Contains a list of grouped products that 
    /// meet the same search criteria. 
    /// </summary>
    public class ProductContainer
    {
        /// <summary>
        /// Products starts as an empty list, never null.
        /// </summary>
        public ProductContainer()
        {
            Products = new List<Product>();
        }

        /// <summary>
        /// Assets: architecture (x86, x64)
        /// Drivers: artifacts (amd brisbane)
        /// </summary>
        public string ProductArchitecture { get; set; }

        /// <summary>
        /// Products and groups have two different ids
        /// </summary>
        public string ProductIdDalrotia { get; set; }

        /// <summary>
        /// The name of the grouped products list
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// The version of the grouped products
        /// </summary>
        public string DisplayVersion { get; set; }
        
        /// <summary>
        /// Driver is applicable for patchs when architecture is defined as well
        /// </summary>
        public string NameAndArchitecture => $"{ProductIdDalrotia}-{ProductArchitecture}";

        /// <summary>
        /// List with grouped software list  
        /// </summary>
        public List<Product> Products { get; set; }
    }
}
