/*
 * Holds the V8 activation request: one or more activation keys, the machine identity and the
 * product being activated. Each member is marked required, so deserialization fails with a
 * SerializationException when any of these elements is missing. ProductDto is shared with
 * ActivateTrialRequest, which sends the same machine and product but no keys. With no Order set,
 * DataContractSerializer writes members in alphabetical order, so the wire order follows the names
 * rather than the declaration order.
 */
using System;
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V8
{
    [DataContract(Name = "ActivateReq", Namespace = "http://schemas.suitevendor.example/Services/Licensing/V8")]
    public sealed class ActivateRequest
    {
        private string[] _activaionKeys;
        private MachineIdentificationDto _machine;
        private ProductDto _product;

        /// <summary>
        /// IsRequired checks only that the element is present, so a present but empty or nil array
        /// still passes.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string[] ActivationKeys
        {
            get { return _activaionKeys; }
            set { _activaionKeys = value; }
        }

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

    [DataContract(Name = "Product", Namespace = "http://schemas.suitevendor.example/Services/Licensing/V8")]
    public sealed class ProductDto
    {
        private string _brand;
        private string _name;
        private int _productClass;
        private string _version;

        [DataMember]
        public string Brand
        {
            get { return _brand; }
            set { _brand = value; }
        }

        [DataMember(IsRequired = true)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Brand and ProductClass are optional: a missing Brand deserializes as null and a missing
        /// ProductClass as 0.
        /// </summary>
        [DataMember]
        public int ProductClass
        {
            get { return _productClass; }
            set { _productClass = value; }
        }

        [DataMember(IsRequired = true)]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
    }
}
