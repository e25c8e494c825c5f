/*
 * Sends a V8 trial activation request with only the machine identity and product. It reuses the
 * MachineIdentificationDto and ProductDto contracts from ActivateRequest but carries no activation
 * keys, and both members are required on deserialization.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V8
{
    [DataContract(Name = "ActivateTrialReq", Namespace = "http://schemas.suitevendor.example/Services/Licensing/V8")]
    public sealed class ActivateTrialRequest
    {
        private MachineIdentificationDto _machine;
        private ProductDto _product;

        [DataMember(IsRequired = true)]
        public MachineIdentificationDto Machine
        {
            get { return _machine; }
            set { _machine = value; }
        }

        [DataMember(IsRequired = true)]
        public ProductDto Product
        {
            get { return _product; }
            set { _product = value; }
        }
    }
}
