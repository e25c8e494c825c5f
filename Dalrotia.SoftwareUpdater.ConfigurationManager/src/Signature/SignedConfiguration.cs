/*
 * Wraps an ExeConfiguration for data-contract JSON serialization under the key "data".
 */
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.ConfigurationManager.Signature
{
    [DataContract]
    public class SignedConfiguration
    {
        /// <summary>
        /// The product list then sits at data.data, because ExeConfiguration also names it "data".
        /// </summary>
        [DataMember(Name = "data")]
        public ExeConfiguration Configuration {  get; set; }
    }
}
