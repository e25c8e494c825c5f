using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.ConfigurationManager
{
    /// <summary>
    /// KnownType lets the data contract serializer handle BaseProduct in the product list.
    /// </summary>
    [KnownType(typeof(BaseProduct))]
    [DataContract]
    public class ExeConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExeConfiguration"/> class.
        /// </summary>
        public ExeConfiguration()
        {
            // Starts with an empty list so a new instance never has a null product list.
            this.ManagedProducts = new List<BaseProduct>();
        }
        /// <summary>
        /// Gets the products.
        /// </summary>
        /// <value>The products.</value>
        [DataMember(Name = "data")]
        public List<BaseProduct> ManagedProducts {  get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version { get; set; }
    }
}
